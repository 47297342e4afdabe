// Stand-in for the finger gestures library: plain gesture data; a recognizer given a gesture sends its message to its object.
using System.Collections.Generic;
using UnityEngine;

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended,
}

public class Finger
{
    public int Index;

    public Finger(int index)
    {
        Index = index;
    }
}

public class Gesture
{
    public delegate void EventHandler(Gesture gesture);
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase;
}

public class DragGesture : ContinuousGesture
{
    public List<Finger> Fingers = new List<Finger>();
}

public class PinchGesture : ContinuousGesture
{
}

public class FingerUpEvent
{
}

public class FingerDownEvent
{
}

// Each recognizer raises its message on its own object (SendMessage), as the library does on detection.
public class DragRecognizer : MonoBehaviour
{
    public void Raise(DragGesture gesture)
    {
        SendMessage("OnDrag", gesture);
    }
}

public class FingerUpDetector : MonoBehaviour
{
    public void Raise(FingerUpEvent e)
    {
        SendMessage("OnFingerUp", e);
    }
}

public class FingerDownDetector : MonoBehaviour
{
    public void Raise(FingerDownEvent e)
    {
        SendMessage("OnFingerDown", e);
    }
}
