/*
 * Full-screen banner view that shows a text and closes when clicked. Show opens it with the given
 * title, or a default message when the title is empty; OnOpen writes the data's ToString into the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    public class TitleMgr : ViewBase
    {
        private Text title_text;

        public TitleMgr()
        {
        }

        protected override void OnAwake()
        {
            title_text = transform.Find("Text").GetComponent<Text>();
            EventTriggerListener.Get(gameObject).onClick += (obj) =>
            {
                Close();
            };
            // Stretched anchors make the view, and so its click area, cover its parent.
            RectTransform trans = transform.GetComponent<RectTransform>();
            trans.anchorMax = Vector2.one;
            trans.anchorMin = Vector2.zero;
        }

        protected override void OnClose()
        {
        }

        protected override void OnOpen()
        {
            title_text.text = _data.ToString();
        }

        public static void Show(string title = "")
        {
            string showTitle = title == string.Empty ? "恭喜刷新纪录" : title;
            ViewManager.Open<TitleMgr>(ViewType.Title, showTitle);
        }
    }
}
