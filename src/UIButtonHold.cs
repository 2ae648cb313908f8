/*
 * Shows a target object while this button is held and hides it on release, or the reverse when
 * m_holdState is false. Targets with a UIWidget fade over 0.25 s instead of toggling. A pending
 * AutoDisable is cancelled first, and a new one is scheduled after a fade-out; plain objects are
 * just activated or deactivated. Every show also calls the callback set with SetShowEvent.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Hold")]
public class UIButtonHold : MonoBehaviour
{
    public bool m_holdState = true; //  按下时是否保持
    public GameObject m_target; 

    protected Action m_showEvent;

    private void Awake()
    {
        // Starts in the released state.
        m_target.SetActive(!m_holdState);
    }

    void OnEnable ()
    {
        m_target.SetActive (!m_holdState);
    }

    void OnPress(bool isPressed)
    {
        if (gameObject.activeSelf && enabled)
        {
            if (isPressed)
            {
                OBJECT_ENABLE = m_holdState;
            }
            else
            {
                OBJECT_ENABLE = !m_holdState;
            }
        }
    }

    private bool IS_WIDGET
    {
        get { 
            return (m_target.GetComponent<UIWidget>() != null);
        } 
    }

    private bool OBJECT_ENABLE
    {
        get {
            return m_target.activeSelf;
        }
        set { 
            if (IS_WIDGET)
            {
                // The target is activated and its widget enabled before any fade, so a fade-in can
                // show it even after an earlier fade-out.
                m_target.SetActive (true);
                var uiWidget = m_target.GetComponent<UIWidget>();
                uiWidget.enabled = true;
                AutoDisable.Cancel(m_target);

                if (value)
                {
                    AudioMgr.SharedInstance.PlayButtonHintSE();
                    TweenAlpha.Begin(m_target, 0.25f, 1.0f);
                }
                else
                {
                    TweenAlpha.Begin(m_target, 0.25f, 0);
                    AutoDisable.Begin (m_target, 0.3f);
                }
            }            
            else
            {
                m_target.SetActive (value);
            }

            if (value)
            {
                if (m_showEvent != null)
                {
                    m_showEvent();
                }
            }
        }
    }

    public void SetShowEvent(Action callback) {
        m_showEvent = callback;
    }

}
