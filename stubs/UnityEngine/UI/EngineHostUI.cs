// Stand-in for the engine's screen input and output (UnityEngine): EngineHost.Tap clicks an object, EngineHost.VisibleTexts lists the texts on screen.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Clicks the active object at this full path: its Button's onClick when the button is
        /// interactable, and its other pointer click handlers. False when nothing took the click.
        /// </summary>
        public static bool Tap(string path)
        {
            GameObject go = FindByPath(path);
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            bool taken = false;
            PointerEventData data = new PointerEventData(EventSystem.current) { pointerPress = go };
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled)
                {
                    continue;
                }
                if (c is Button button)
                {
                    if (button.interactable)
                    {
                        button.onClick.Invoke();
                        taken = true;
                    }
                }
                else if (c is IPointerClickHandler handler)
                {
                    handler.OnPointerClick(data);
                    taken = true;
                }
            }
            return taken;
        }

        /// <summary>"path: text" of every enabled Text and InputField on an active object, in tree order.</summary>
        public static List<string> VisibleTexts()
        {
            List<string> lines = new List<string>();
            foreach (GameObject root in new List<GameObject>(World.Roots))
            {
                foreach (GameObject go in root.transform.Subtree())
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.GetComponents<Component>())
                    {
                        if (c is Text text && text.enabled)
                        {
                            lines.Add(go.transform.GetPath() + ": " + text.text);
                        }
                        else if (c is InputField input && input.enabled)
                        {
                            lines.Add(go.transform.GetPath() + ": " + input.text);
                        }
                    }
                }
            }
            return lines;
        }
    }
}
