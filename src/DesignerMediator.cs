/*
 * Shows a panel of five portraits laid out twice, and opens a fading popup with a portrait and its
 * description when one is clicked. Notification 11-108 shows the view, picks the layout for the
 * screen orientation and binds all click handlers; 01-09 only re-picks the layout. The ispop flag
 * tracks whether the popup is open. While it is, the back notification 01-08 and a background
 * click close the popup; otherwise they close the view.
 */
using System.Collections.Generic;

using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;


public class DesignerMediator : BaseMediator
{
    /// <summary>
    /// True from setPop until a close path runs; tweenAlphaPop deactivates the popup only when its
    /// fade-out ends, so the flag turns false before the popup disappears.
    /// </summary>
    protected bool ispop;

    public DesignerMediator(GameObject viewComponent)
        : base("DesignerUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "11-108",
            "01-08",
            "01-09",
        };
    }

    public override void HandleNotification(INotification notification)
    {
        string name = notification.Name;
        switch (name)
        {
            case "11-108":
                {
                    showUI(true, true);
                    refreshUI();
                    Init();
                    return;
                }
            case "01-08":
                {
                    // When the view is not shown, 01-08 is ignored.
                    if (m_isShow)
                    {
                        onReturn();
                        return;
                    }
                    break;
                }
            case "01-09":
                {
                    refreshUI();
                    return;
                }
        }
        return;
    }

    protected void onReturn()
    {
        AudioMgr.SharedInstance.PlayButtonCancelSE();
        // Closing an open popup here also calls processTurnBack, which the popup's own click
        // handler below does not.
        if (ispop)
        {
            processTurnBack();
            tweenAlphaPop();
            ispop = false;
        }
        else
        {
            returnUI("11-109", true);
        }

    }


    public override void OnRegister()
    {
        this.initUI(false, true);
        base.initProxy(new string[]
        {
            "proxy_doctor"
        });
    }

    protected void Init()
    {
        // Starts each showing with the popup hidden and ispop false, so state from an earlier
        // showing does not carry over.
        m_ui.GetWidget<Transform>("popm").gameObject.SetActive(false);
        ispop = false;
        // Every handler is cleared before it is added, so calling Init on each 11-108 does not
        // stack duplicate callbacks.
        m_ui.GetWidget<UIEventTrigger>("clickbg").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("clickbg").onClick.Add(new EventDelegate(delegate
        {
             onReturn();      
        }));

        m_ui.GetWidget<UIEventTrigger>("person1").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person1").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(1); 
        }));

        m_ui.GetWidget<UIEventTrigger>("person2").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person2").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(2);
        }));

        m_ui.GetWidget<UIEventTrigger>("person3").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person3").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE(); 
            setPop(3); 
        }));

        m_ui.GetWidget<UIEventTrigger>("person4").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person4").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(4);
        }));

        m_ui.GetWidget<UIEventTrigger>("person5").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person5").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(5);
        }));


        // The _2 widgets open the same entries as their unsuffixed counterparts; setPop still
        // takes its picture from the unsuffixed widget.
        m_ui.GetWidget<UIEventTrigger>("person1_2").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person1_2").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(1);
        }));

        m_ui.GetWidget<UIEventTrigger>("person2_2").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person2_2").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(2);
        }));

        m_ui.GetWidget<UIEventTrigger>("person3_2").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person3_2").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(3);
        }));

        m_ui.GetWidget<UIEventTrigger>("person4_2").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person4_2").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(4);
        }));

        m_ui.GetWidget<UIEventTrigger>("person5_2").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("person5_2").onClick.Add(new EventDelegate(delegate
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            setPop(5);
        }));

        m_ui.GetWidget<UIEventTrigger>("pop").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("pop").onClick.Add(new EventDelegate(delegate
        {
            // A click only closes the popup while it is open, so no cancel sound plays otherwise.
            if (ispop)
            {
                AudioMgr.SharedInstance.PlayButtonCancelSE();
                tweenAlphaPop();
                ispop = false;
            }
        }));
    }

    private void tweenAlphaPop()
    {
        // Fades popm from 1 to 0 over 0.25 seconds and deactivates it once the fade ends.
        var popmAlpha = TweenAlpha.Begin(m_ui.GetWidget<Transform>("popm").gameObject, 0.25f, 0);
        popmAlpha.from = 1.0f;
        popmAlpha.onFinished.Clear();
        popmAlpha.onFinished.Add(new EventDelegate(delegate ()
        {
            m_ui.GetWidget<Transform>("popm").gameObject.SetActive(false);
        }));
    }

    protected void setPop(int i)
    {
        m_ui.GetWidget<Transform>("popm").gameObject.SetActive(true);
        var popmAlpha = TweenAlpha.Begin(m_ui.GetWidget<Transform>("popm").gameObject, 0.25f, 1);
        popmAlpha.from = 0;
        // Clearing the finish handlers drops a deactivate callback left by tweenAlphaPop, which
        // would otherwise hide the popup at the end of this fade-in when the same tween component
        // is reused.
        popmAlpha.onFinished.Clear();
        ispop = true;

        // Example: setPop(3) looks up Designer3 and copies the texture of the widget person3 into
        // the popup.
        DesignerVO item = m_pxDoctor.GetDesignerByID("Designer" + i);
        m_ui.GetWidget<UITexture>("popTexture").mainTexture = m_ui.GetWidget<UITexture>("person" + i).mainTexture;
        // Resizes the popup texture to the native size of the copied picture.
        m_ui.GetWidget<UITexture>("popTexture").MakePixelPerfect();
        m_ui.GetWidget<UILabel>("popLabel").text = (string)item.m_desc;
    }

    protected void refreshUI()
    {
        int orientation = GameFacade.Instance.SCREEN_ORIENTATION;
        // Orientation 1 or 2 shows ui1 and orientation 0 shows ui2; any other value leaves both as
        // they were.
        if (orientation == 1 || orientation == 2)
        {
            m_ui.GetWidget("ui2").SetEnable(false);
            m_ui.GetWidget("ui1").SetEnable(true);
        } 
        else if (orientation == 0)
        {
            m_ui.GetWidget("ui2").SetEnable(true);
            m_ui.GetWidget("ui1").SetEnable(false);
        }
    }//end refreshUI
}
