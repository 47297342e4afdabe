// Stand-in for the engine's UI layout (UnityEngine RectOffset; UnityEngine.UI LayoutGroup kinds, ContentSizeFitter, LayoutUtility, LayoutRebuilder): a plain, deterministic layout; no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Layout padding; only named as a tween value type by the project.</summary>
    public class RectOffset
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : EventSystems.UIBehaviour
    {
        /// <summary>Sizes of the active children along one axis (the preferred or minimum size).</summary>
        internal List<float> ChildSizes(int axis, bool min)
        {
            List<float> sizes = new List<float>();
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf && child is RectTransform rt)
                {
                    sizes.Add(min ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis));
                }
            }
            return sizes;
        }

        internal abstract float Size(int axis, bool min);
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        /// <summary>The axis along which the children are put one after another.</summary>
        internal abstract int MainAxis { get; }

        internal override float Size(int axis, bool min)
        {
            List<float> sizes = ChildSizes(axis, min);
            float total = 0f;
            foreach (float s in sizes)
            {
                total = axis == MainAxis ? total + s : Mathf.Max(total, s);
            }
            if (axis == MainAxis && sizes.Count > 1)
            {
                total += spacing * (sizes.Count - 1);
            }
            return total;
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int MainAxis { get { return 0; } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int MainAxis { get { return 1; } }
    }

    /// <summary>Here a grid lays its cells out in one row.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }

        internal override float Size(int axis, bool min)
        {
            int count = ChildSizes(axis, true).Count;
            if (count == 0)
            {
                return 0f;
            }
            if (axis == 1 || min)
            {
                return axis == 0 ? cellSize.x : cellSize.y;
            }
            return count * cellSize.x + (count - 1) * spacing.x;
        }
    }

    public class ContentSizeFitter : EventSystems.UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2,
        }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        /// <summary>Sets the rect's size on each constrained axis to its minimum or preferred size.</summary>
        internal void Fit(RectTransform rect)
        {
            Vector2 size = rect.sizeDelta;
            for (int axis = 0; axis < 2; axis++)
            {
                FitMode mode = axis == 0 ? horizontalFit : verticalFit;
                if (mode == FitMode.Unconstrained)
                {
                    continue;
                }
                float value = mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rect, axis) : LayoutUtility.GetPreferredSize(rect, axis);
                if (axis == 0)
                {
                    size.x = value;
                }
                else
                {
                    size.y = value;
                }
            }
            rect.sizeDelta = size;
        }
    }

    /// <summary>
    /// Plain layout sizes: a Text is one font size high per line and half a font size wide per
    /// character of its longest line (minimum 0); an Image is its sprite's size (minimum 0); a
    /// layout group sums its children along its axis (plus spacing) and takes the largest across
    /// it. An object with none of these keeps its own rect size. The largest answer wins.
    /// </summary>
    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis)
        {
            return GetSize(rect, axis, true);
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return Mathf.Max(GetSize(rect, axis, true), GetSize(rect, axis, false));
        }

        private static float GetSize(RectTransform rect, int axis, bool min)
        {
            bool found = false;
            float size = 0f;
            foreach (Component c in rect.GetComponents<Component>())
            {
                float s;
                if (c is Text text && text.enabled)
                {
                    s = min ? 0f : TextSize(text, axis);
                }
                else if (c is Image image && image.enabled)
                {
                    s = min || image.sprite == null ? 0f : (axis == 0 ? image.sprite.rect.width : image.sprite.rect.height);
                }
                else if (c is LayoutGroup group && group.enabled)
                {
                    s = group.Size(axis, min);
                }
                else
                {
                    continue;
                }
                found = true;
                size = Mathf.Max(size, s);
            }
            if (!found)
            {
                return min ? 0f : (axis == 0 ? rect.sizeDelta.x : rect.sizeDelta.y);
            }
            return size;
        }

        private static float TextSize(Text text, int axis)
        {
            string[] lines = text.text.Split('\n');
            if (axis == 1)
            {
                return text.text.Length == 0 ? 0f : lines.Length * text.fontSize;
            }
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Mathf.Max(longest, line.Length);
            }
            return longest * text.fontSize * 0.5f;
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Fits every ContentSizeFitter under the rect, children before their parents.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (Transform child in layoutRoot)
            {
                if (child is RectTransform rt)
                {
                    ForceRebuildLayoutImmediate(rt);
                }
            }
            ContentSizeFitter fitter = layoutRoot.GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.enabled)
            {
                fitter.Fit(layoutRoot);
            }
        }
    }
}
