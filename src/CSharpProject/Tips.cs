/*
 * Keeps one message object for the whole run, loaded from the Tips prefab on first use and held in
 * _ins. Each Show puts it under ProjectManager's Gengxin child when a ProjectManager exists, moves
 * it to last sibling, sets the text and restarts the hide coroutine, so a new message always gets
 * the full ShowTime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    /// <summary>
    /// A short message over every view; it hides itself after ShowTime seconds.
    /// </summary>
    public class Tips : MonoBehaviour
    {
        private const float ShowTime = 2f;
        private static Tips _ins;
        private Text content_text;

        public static void Show(string content)
        {
            Logger.Log("Tips : " + content);
            if (_ins == null)
            {
                GameObject prefab = Resources.Load<GameObject>(ViewConst.ViewPath + "/Tips");
                // Without the prefab nothing is shown and _ins stays null, so the next Show tries
                // the load again.
                if (prefab == null)
                {
                    return;
                }
                GameObject obj = Instantiate(prefab);
                obj.name = "Tips";
                _ins = obj.AddComponent<Tips>();
                _ins.content_text = obj.transform.Find("Text").GetComponent<Text>();
            }
            if (ProjectManager.Instance != null)
            {
                _ins.transform.SetParent(ProjectManager.Instance.transform.Find("Gengxin"));
                _ins.transform.ResetTrans();
            }
            _ins.transform.SetAsLastSibling();
            _ins.content_text.text = content;
            _ins.gameObject.SetActive(true);
            _ins.StopAllCoroutines();
            _ins.StartCoroutine(_ins.Hide());
        }

        private IEnumerator Hide()
        {
            yield return new WaitForSeconds(ShowTime);
            gameObject.SetActive(false);
        }
    }
}
