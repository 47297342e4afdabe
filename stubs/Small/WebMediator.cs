// Stand-in for the web view plugin component (WebMediator): no view is drawn; the margins, URL and shown state are kept.
using System;
using UnityEngine;

public class WebMediator : MonoBehaviour
{
    public string Url { get; private set; }
    public bool Visible { get; private set; }
    public (int left, int top, int right, int bottom) Margin { get; private set; }

    public void SetMargin(int left, int top, int right, int bottom)
    {
        Margin = (left, top, right, bottom);
    }

    public void Show(string url)
    {
        Url = url;
        Visible = true;
        Debug.Log("WebMediator: show " + url);
    }

    public void Hide(Action onHidden)
    {
        Visible = false;
        Debug.Log("WebMediator: hide " + Url);
        if (onHidden != null)
        {
            onHidden();
        }
    }
}
