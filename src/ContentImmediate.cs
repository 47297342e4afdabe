using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fitter is required because HandleSelfFittingAlongAxis reads its fit modes.
/// </summary>
[RequireComponent(typeof(ContentSizeFitter))]
public class ContentImmediate : MonoBehaviour {
    private RectTransform m_RectTransform;
    private ContentSizeFitter m_ContentSizeFitter;

    /// <summary>
    /// Gets the rect transform.
    /// </summary>
    private RectTransform rectTransform {
        get {
            if (m_RectTransform == null) {
                m_RectTransform = GetComponent<RectTransform>();
            }

            return m_RectTransform;
        }
    }
    /// <summary>
    /// Gets the content size fitter.
    /// </summary>
    private ContentSizeFitter contentSizeFitter {
        get
        {
            if (m_ContentSizeFitter== null)
            {
                m_ContentSizeFitter= GetComponent<ContentSizeFitter>();
            }

            return m_ContentSizeFitter;
        }
    }

    /// <summary>
    /// Gets the preferred size.
    /// </summary>
    /// <returns>The preferred size.</returns>
    public Vector2 GetPreferredSize() {
        // Forces layout now, so the size reflects content changed this frame instead of waiting
        // for the canvas layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);

        return new Vector2(HandleSelfFittingAlongAxis(0), HandleSelfFittingAlongAxis(1));
    }

    /// <summary>
    /// Handles the self fitting along axis.
    /// </summary>
    /// <returns>The self fitting along axis.</returns>
    /// <param name="axis">Axis.</param>
    private float HandleSelfFittingAlongAxis(int axis) {
        
        // Axis 0 is horizontal and 1 is vertical. MinSize reads the minimum size. Unconstrained
        // and PreferredSize both return the preferred size.
        ContentSizeFitter.FitMode value = (axis == 0 ? contentSizeFitter.horizontalFit : contentSizeFitter.verticalFit);
        if (value == ContentSizeFitter.FitMode.MinSize) {
            return LayoutUtility.GetMinSize(rectTransform, axis);
        } else {
            return LayoutUtility.GetPreferredSize(rectTransform, axis);
        }
    }

}
