/*
 * Dialog view with a title, a message and one or two buttons. ShowDouble and ShowSingle pack their
 * arguments into a PopMsg and open the PopBox view with it. OnOpen unpacks it, and OnShow sets the
 * texts, shows or hides the quxiao button and stores the callback. The queding button closes the
 * view and calls back with true; quxiao does the same with false. ViewManager caches the view, so
 * each open replaces the previous dialog's texts and callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    public class PopBoxMgr : ViewBase
    {
        enum ShowType
        {
            Double,
            Single
        }
        private Text title_text;
        private Text content_text;
        private Text left_text;
        private Text right_text;

        /// <summary>
        /// Carries one request through ViewManager as the view's data; an empty string means use
        /// the default text.
        /// </summary>
        class PopMsg
        {
            public ShowType showType;
            public System.Action<bool> CallBack;
            public string title = string.Empty;
            public string content = string.Empty;
            public string leftText = string.Empty;
            public string rightText = string.Empty;
        }

        private System.Action<bool> CallBack;
        private GameObject queding;
        private GameObject quxiao;

        public PopBoxMgr()
        {
        }

        protected override void OnAwake()
        {
            // The child paths are fixed; a prefab without these names throws here.
            title_text = transform.Find("center/Text_biaoti").GetComponent<Text>();
            content_text = transform.Find("center/Text_tishineirong").GetComponent<Text>();

            queding = transform.Find("center/Button_Grid/Button_queding").gameObject;
            right_text = queding.transform.Find("Text").GetComponent<Text>();
            queding.GetComponent<Button>().AddLitsener(() =>
            {
                Close();
                if (CallBack != null)
                {
                    CallBack(true);
                }
            });

            quxiao = transform.Find("center/Button_Grid/Button_quxiao").gameObject;
            left_text = quxiao.transform.Find("Text").GetComponent<Text>();
            quxiao.GetComponent<Button>().AddLitsener(() =>
            {
                Close();
                if (CallBack != null)
                {
                    CallBack(false);
                }
            });
        }

        protected override void OnOpen()
        {
            // Expects _data to be the PopMsg from ShowDouble or ShowSingle; other data makes this
            // cast throw.
            PopMsg temp = (PopMsg)_data;

            OnShow(temp.content,temp.CallBack,temp.title,temp.showType,temp.leftText,temp.rightText);
        }

        protected override void OnClose()
        {
        }


        private void OnShow(string content, System.Action<bool> callBack,string title, ShowType showType,string leftText,string rightText)
        {
            // Only an empty string selects the built-in default; ShowSingle never sets leftText,
            // so it stays empty.
            title_text.text = title != string.Empty ? title : "提示";
            left_text.text = leftText == string.Empty ? "取消" : leftText;
            right_text.text = rightText == string.Empty ? "确定" : rightText;

            content_text.text = content;

            // Double must show quxiao again, since a Single dialog may have hidden it on this
            // reused view.
            switch (showType)
            {
                case ShowType.Double :
                    quxiao.SetActive(true);
                    break;
                case ShowType.Single:
                    quxiao.SetActive(false);
                    break;
            }
            // Set last, for the button listeners added in OnAwake.
            CallBack = callBack;
        }

        /// <summary>
        /// 双按键
        /// </summary>
        /// <param name="title">文本-标题</param>
        /// <param name="content">文本-正文</param>
        /// <param name="callBack">委托</param>
        /// <param name="left">默认-取消</param>
        /// <param name="right">默认-确定</param>
        public static void ShowDouble(string content, System.Action<bool> callBack = null, string title = "", string left = "", string right = "")
        {
            // left becomes the quxiao label and right the queding label.
            PopMsg msg = new PopMsg();

            msg.content = content;
            msg.CallBack = callBack;
            msg.title = title;
            msg.showType = ShowType.Double;
            msg.leftText = left;
            msg.rightText = right;

            ViewManager.Open<PopBoxMgr>(ViewType.PopBox, msg);
        }
        /// <summary>
        /// 单按键
        /// </summary>
        /// <param name="title">文本-标题</param>
        /// <param name="content">文本-正文</param>
        /// <param name="callBack">委托</param>
        /// <param name="btnText">默认-确定</param>
        public static void ShowSingle(string content,System.Action<bool> callBack = null, string title = "", string btnText = "")
        {
            // Only queding is labeled, from btnText; with quxiao hidden, the callback can only
            // receive true.
            PopMsg msg = new PopMsg();

            msg.content = content;
            msg.CallBack = callBack;
            msg.title = title;
            msg.showType = ShowType.Single;
            msg.rightText = btnText;

            ViewManager.Open<PopBoxMgr>(ViewType.PopBox, msg);
        }
    }
}
