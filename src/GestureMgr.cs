/*
 * Turns gesture recognizer callbacks into GameFacade notifications and switches the map's
 * recognizers on or off, exposed through a static Instance that Awake sets.
 */
using UnityEngine;

public class GestureMgr : MonoBehaviour
{
    protected GestureVO m_gestureVO = new GestureVO();

    protected static GestureMgr m_instance;
    public static GestureMgr Instance
    { get { return m_instance; } }

    protected float m_lastPinchTime = 0;

    protected bool m_lock;

    public DragRecognizer m_dragReco;
    public TapRecognizer m_tapReco;
    public PinchRecognizer m_pinchReco;
    public SwipeRecognizer m_swipeReco;

    void Awake()
    {
        // Also caps the frame rate at 60 for the whole application.
        Application.targetFrameRate = 60;
        m_instance = this;
    }

    /// <summary>
    /// The argument sets both the lock and the recognizers. True enables all four and blocks
    /// SetMapGestureEnable, while false disables all four and lets SetMapGestureEnable change them
    /// again.
    /// </summary>
    public void LockGestureEnable(bool enable)
    {
        m_lock = enable;
        m_tapReco.enabled = enable;
        m_dragReco.enabled = enable;
        m_pinchReco.enabled = enable;
        m_swipeReco.enabled = enable;
    }

    /// <summary>
    /// Leaves the swipe recognizer as it is.
    /// </summary>
    public void SetMapGestureEnable(bool enable)
    {
        if (m_lock)
            return;
        m_tapReco.enabled = enable;
        m_dragReco.enabled = enable;
        m_pinchReco.enabled = enable;
    }

    public void OnPinch(PinchGesture gesture)
    {
        m_lastPinchTime = gesture.StartTime;
        GameFacade.Instance.SendNotification("21-02", gesture);
    }

    public void OnDrag(DragGesture gesture)
    {
        // Drops drags that start less than 0.1 seconds after the last pinch began; a pinch at 5.00
        // followed by a drag at 5.05 is ignored.
        if (gesture.StartTime < m_lastPinchTime + 0.1f) return;
        // The same GestureVO instance is reused and sent with every drag.
        m_gestureVO.m_deltaMove = gesture.DeltaMove;
        GameFacade.Instance.SendNotification("21-03", m_gestureVO);
    }

    public void OnDoubleTap(TapGesture gesture)
    {
        GameFacade.Instance.SendNotification("21-01", gesture);
    }

    public void OnSwipe(SwipeGesture gesture)
    {
        GameFacade.Instance.SendNotification("21-04", gesture);
    }

    // A finger held on the map starts the HUD's hold ring at its map point ("04-03"); lifting it stops the ring ("04-04").
    public void OnFingerDown(FingerDownEvent e)
    {
        GameFacade.Instance.SendNotification("04-03", GameFacade.Instance.m_hospitalCamera.ScreenToWorldPoint(e.Position));
    }

    public void OnFingerUp(FingerUpEvent e)
    {
        GameFacade.Instance.SendNotification("04-04");
    }
}
