/*
 * Runs a two-cut swipe minigame on its view. Notification 11-84 opens the view and starts
 * CutPeachAni. After that, each downward swipe that follows a drag over one of two widgets
 * advances the shared step field. CutPeachAni plays the clip for step 0, 2 or 4 and then sets the
 * next value, while onSwipe advances only from steps 1 and 3. After the second cut a reward is
 * sent, the view closes and AfterCut is passed on to check a mission result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;


public class CutPeachMediator : BaseMediator
{
    /// <summary>
    /// Set by a drag over either cuttable widget and cleared after every swipe, so each cut needs a
    /// fresh drag first.
    /// </summary>
    private bool canCut;
    /// <summary>
    /// Runs from 0 to 5: the odd values 1 and 3 wait for a cut, the even values 0, 2 and 4 are
    /// playing a clip, and 5 means finished.
    /// </summary>
    private int step;

    public CutPeachMediator(GameObject viewComponent)
        : base("CutPeachUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "11-84",
            "01-08",
            "21-04",
        };
    }

    public override void HandleNotification(INotification notification)
    {
        string name = notification.Name;
        if (name != "11-84")
        {
            if (name != "21-04")
            {
                return;
            }
            // Swipes only count while the view is shown and not hidden behind another view.
            if (this.m_isShow && !this.m_isHide)
            {
                this.onSwipe(notification.Body as SwipeGesture);
            }
        }
        else
        {
            this.showUI(true, true);
            // Resetting step before CutPeachAni makes it take the Ready1 branch, so every opening
            // restarts the sequence.
            this.step = 0;
            // Clearing before adding keeps repeated openings from stacking duplicate drag handlers
            // on the same widget.
            this.m_ui.GetWidget<UIEventTrigger>("peach_notCut").onDragOver.Clear();
            this.m_ui.GetWidget<UIEventTrigger>("peach_notCut").onDragOver.Add(new EventDelegate(delegate
            {
                this.canCut = true;
            }));
            this.m_ui.GetWidget<UIEventTrigger>("hetao_notCut").onDragOver.Clear();
            this.m_ui.GetWidget<UIEventTrigger>("hetao_notCut").onDragOver.Add(new EventDelegate(delegate
            {
                this.canCut = true;
            }));
            GameFacade.Instance.StartCoroutine(this.CutPeachAni());
        }
    }

    protected void onReturn()
    {
        // CutPeachAni calls this right after setting step to 5; at any other step it does nothing.
        if (this.step != 5)
        {
            return;
        }
        this.returnUI("11-85", true);
        // Hands AfterCut and 2f to notification 01-07 in a DelayActionInfo instead of calling
        // AfterCut directly.
        base.SendNotification("01-07", new DelayActionInfo(new Action(this.AfterCut), 2f));
    }
    public void AfterCut()
    {
        EastWorldMissionProxy eastWorldMissionProxy = GameFacade.Instance.RetrieveProxy("proxy_eastworld_mission") as EastWorldMissionProxy;
        EastMissionResultVO missionResultByID = eastWorldMissionProxy.GetMissionResultByID(32);
        if (eastWorldMissionProxy.IsResultNeedToShowed(missionResultByID))
        {
            base.SendNotification("32-11", missionResultByID);
        }
    }


    public override void OnRegister()
    {
        this.initUI(false, true);
        this.initProxy(new string[]
        {
            "proxy_wukong"
        });
    }

    protected void onSwipe(SwipeGesture gesture)
    {
        if (gesture.Direction == FingerGestures.SwipeDirection.Down || gesture.Direction == FingerGestures.SwipeDirection.LowerLeftDiagonal || gesture.Direction == FingerGestures.SwipeDirection.LowerRightDiagonal)
        {
            if (this.canCut)
            {
                // The two ifs never both run in one call: after step 2 the coroutine plays Cut1
                // and yields for 2 seconds before it sets step 3.
                if (this.step == 1)
                {
                    this.step = 2;
                    GameFacade.Instance.StartCoroutine(this.CutPeachAni());
                    AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Sword1"), 0.8f, 1f);
                    // The impact sound follows the sword sound by 1.5 seconds here and by 0.5
                    // seconds after the second cut.
                    GameFacade.Instance.StartCoroutine(this.playSound(1.5f, "Sounds/boom"));
                }
                if (this.step == 3)
                {
                    this.step = 4;
                    GameFacade.Instance.StartCoroutine(this.CutPeachAni());
                    AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Sword1"), 0.8f, 1f);
                    GameFacade.Instance.StartCoroutine(this.playSound(0.5f, "Sounds/boom2"));
                }
            }
        }
        this.canCut = false;
    }

    private IEnumerator playSound(float delaytime, string path)
    {
        yield return new WaitForSeconds(delaytime);
        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>(path), 1.5f, 1f);
    }

    private IEnumerator CutPeachAni()
    {
        // Each run plays at most one clip, because the step a branch sets never matches a later
        // check; odd steps play nothing.
        if (this.step == 0)
        {
            this.m_ui.GetWidget<Animator>("PeachAnimation").Play("Ready1");
            // One frame passes before step becomes 1, so a swipe in the same frame as the opening
            // is ignored.
            yield return null;
            this.step = 1;
        }
        if (this.step == 2)
        {
            this.m_ui.GetWidget<Animator>("PeachAnimation").Play("Cut1");
            yield return new WaitForSeconds(2f);
            this.step = 3;
        }
        if (this.step == 4)
        {
            this.m_ui.GetWidget<Animator>("PeachAnimation").Play("Cut2");
            yield return new WaitForSeconds(2f);
            this.step = 5;
            this.getReward();
            this.onReturn();
        }
        yield break;
    }

    protected void getReward()
    {
        // One random red packet is sent as a single-element array with the type CutPeach.
        RewardVO randomRedpack = this.m_pxWuKong.GetRandomRedpack();
        base.SendNotification("07-02", new RewardVO[]
  {
      randomRedpack
  }, "CutPeach");
    }
}
