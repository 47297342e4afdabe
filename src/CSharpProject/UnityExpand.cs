/*
 * Extension helpers for Unity objects: reset a transform, add click listeners gated by
 * ButtonUtil.IsCanClick, and destroy all children.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

namespace CSharpProject
{
    public static class UnityExpand
    {
        public static void ResetTrans(this Transform trans)
        {
            // Vector2.zero converts to a Vector3 with z 0.
            trans.localPosition = Vector2.zero;
            trans.localScale = Vector3.one;
            trans.localRotation = Quaternion.identity;
        }

        public static void AddLitsener(this Button button,UnityAction action)
        {
            // The flag is read at click time, so clearing it blocks every button wired this way
            // until it is set again.
            button.onClick.AddListener(delegate () {
                if (ButtonUtil.IsCanClick)
                {
                    action();
                }
            });
        }

        public static void RemoveChile(this Transform trans)
        {
            int count = trans.childCount;
            for (int i = 0; i < count; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
                // valid through the loop.
                Object.Destroy(trans.GetChild(i).gameObject);
            }
        }
    }

}
