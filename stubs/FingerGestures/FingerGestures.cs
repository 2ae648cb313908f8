// Stand-in for FingerGestures: gestures and recognizers; the host raises a gesture and the recognizer sends it to its handlers.
using UnityEngine;

public class FingerGestures
{
    public enum SwipeDirection { None = 0, Right = 1, Left = 2, Up = 4, Down = 8, UpperLeftDiagonal = 16, UpperRightDiagonal = 32, LowerRightDiagonal = 64, LowerLeftDiagonal = 128 }
}

public class Gesture
{
    public float StartTime { get; internal set; }
    public Vector2 Position { get; internal set; }
    public GameObject Selection { get; internal set; }
}

public class TapGesture : Gesture { }
public class DragGesture : Gesture { public Vector2 DeltaMove { get; internal set; } }
public class PinchGesture : Gesture { public float Delta { get; internal set; } }
public class SwipeGesture : Gesture { public FingerGestures.SwipeDirection Direction { get; internal set; } }

/// <summary>
/// Recognizers here read no touch input. A gesture only happens when the host calls RaiseTap,
/// RaiseDrag, RaisePinch or RaiseSwipe, unlike FingerGestures, which detects gestures from the
/// fingers.
/// </summary>
public abstract class GestureRecognizer<T> : MonoBehaviour where T : Gesture
{
    public string EventMessageName;
    public GameObject EventMessageTarget;

    // Delivers a recognized gesture, as FingerGestures does, by sending EventMessageName to the target (default: this
    // recognizer's GameObject); a disabled or inactive recognizer recognizes nothing.
    protected void Raise(T gesture)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        // StartTime is the moment the gesture is raised, not when the fingers first touched as in
        // FingerGestures.
        gesture.StartTime = Time.time;
        (EventMessageTarget != null ? EventMessageTarget : gameObject).SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
    }
}

public class TapRecognizer : GestureRecognizer<TapGesture>
{
    public TapRecognizer() { EventMessageName = "OnTap"; }
    public void RaiseTap(Vector2 position, GameObject selection) { Raise(new TapGesture { Position = position, Selection = selection }); }
}

public class DragRecognizer : GestureRecognizer<DragGesture>
{
    public DragRecognizer() { EventMessageName = "OnDrag"; }
    public void RaiseDrag(Vector2 deltaMove) { Raise(new DragGesture { DeltaMove = deltaMove }); }
}

public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
    public PinchRecognizer() { EventMessageName = "OnPinch"; }
    public void RaisePinch(float delta) { Raise(new PinchGesture { Delta = delta }); }
}

public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
    public SwipeRecognizer() { EventMessageName = "OnSwipe"; }
    public void RaiseSwipe(FingerGestures.SwipeDirection direction) { Raise(new SwipeGesture { Direction = direction }); }
}

// Finger events: a detector sends its message (OnFingerDown / OnFingerUp) with the screen position when the host raises it.
public class FingerEvent
{
    public Vector2 Position { get; internal set; }
    public GameObject Selection { get; internal set; }
}
public class FingerDownEvent : FingerEvent { }
public class FingerUpEvent : FingerEvent { }

public abstract class FingerEventDetector<T> : MonoBehaviour where T : FingerEvent, new()
{
    public string MessageName;
    public void Raise(Vector2 position, GameObject selection)
    {
        if (enabled && gameObject.activeInHierarchy) gameObject.SendMessage(MessageName, new T { Position = position, Selection = selection }, SendMessageOptions.DontRequireReceiver);
    }
}
public class FingerDownDetector : FingerEventDetector<FingerDownEvent> { public FingerDownDetector() { MessageName = "OnFingerDown"; } }
public class FingerUpDetector : FingerEventDetector<FingerUpEvent> { public FingerUpDetector() { MessageName = "OnFingerUp"; } }
