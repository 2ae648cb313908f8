/*
 * Runs a three-panel flow for a follow-to-claim reward through the wechat proxy: panel_step_01
 * asks for authorization, panel_step_02 for following, and panel_step_03 holds the fetch button.
 * Opening on "11-124" picks step 1 or 2 from IsSigned; onNext sends "11-44" and asks IsFollowed,
 * whose callback sends "11-45" and moves to step 3 on success. The fetch button stays disabled
 * until IsFetchInWechat reports true, asked on reaching step 3 and again on each "01-17" while the
 * view shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 微信关注领奖控制器
/// </summary>
public class WechatAwardMediator : BaseMediator
{
    public WechatAwardMediator():base ( "mediator_wechat_award" )
	{

	}

    public WechatAwardMediator(GameObject viewComponent) : base("mediator_wechat_award", viewComponent)
	{
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
		{
            "11-124",
            "01-17",
            "01-08"
		};
    }

    public override void HandleNotification(INotification notification)
    {

        switch (notification.Name)
        {
            case "11-124":
                showUI(true, true);
                refreshUI();
                m_pxWechat.MakeOpened();
                break;
			case "01-08":
				// Goes back to "11-73" only while the view is shown and not hidden.
				if (m_isShow && !m_isHide) returnUI ("11-73", true);
				break;
            case "01-17":
			if (m_isShow) m_pxWechat.IsFetchInWechat ( new System.Action<bool>(onFetchCallback) );
                break;
        }
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy(new string[] { "proxy_bridge", "proxy_wechat" });
        m_ui.GetWidget("btnAuth").SetButtonCallback(onAuth);
        m_ui.GetWidget("btnFollow").SetButtonCallback(onFollow);
        m_ui.GetWidget("btnNext").SetButtonCallback(onNext);
        m_ui.GetWidget("btnFetch").SetButtonCallback(onFetchAward);
        m_ui.GetWidget("btnBackAuth").SetButtonCallback(onBackAuth);
		// Starts disabled so fetching needs a true answer from IsFetchInWechat first.
		m_ui.GetWidget("btnFetch").SetButtonEnable (false);
    }

    private void refreshUI()
    {
        if (!m_pxWechat.IsSigned())
        {
            m_ui.GetWidget("panel_step_01").SetEnable(true);
            m_ui.GetWidget("panel_step_02").SetEnable(false);
            m_ui.GetWidget("panel_step_03").SetEnable(false);
        }
        else
        {
            m_ui.GetWidget("panel_step_01").SetEnable(false);
            m_ui.GetWidget("panel_step_02").SetEnable(true);
            m_ui.GetWidget("panel_step_03").SetEnable(false);
        }
    }

    private void onAuth()
    {
        m_pxWechat.AuthWechat(onAuthDone);
    }

    private void onBackAuth()
    {
        // Clears the stored authorization and returns to step 1, whatever IsSigned said before.
        m_pxWechat.CleanWechatAuth();
        m_ui.GetWidget("panel_step_01").SetEnable(true);
        m_ui.GetWidget("panel_step_02").SetEnable(false);
        m_ui.GetWidget("panel_step_03").SetEnable(false);
    }

    private void onFollow()
    {
        m_pxWechat.ToFollow();
    }

    private void onNext()
    {
        SendNotification("11-44");
        m_pxWechat.IsFollowed(onIsFollow);
    }

    private void onFetchAward()
    {
        // Claims and closes at once through returnUI, without waiting for a result.
        m_pxWechat.FetchReward();
        returnUI("11-73", true);
    }

    private void onAuthDone(bool success)
    {
        if (success)
        {
            m_ui.GetWidget("panel_step_01").SetEnable(false);
            m_ui.GetWidget("panel_step_02").SetEnable(true);
            m_ui.GetWidget("panel_step_03").SetEnable(false);
        }
    }

    private void onIsFollow( bool follow )
    {
        SendNotification("11-45");
        if (follow)
        {
            m_ui.GetWidget("panel_step_01").SetEnable(false);
            m_ui.GetWidget("panel_step_02").SetEnable(false);
            m_ui.GetWidget("panel_step_03").SetEnable(true);
			// Disabled again before the check, so an enabled state from an earlier check does not
			// carry over.
			m_ui.GetWidget("btnFetch").SetButtonEnable ( false );
			m_pxWechat.IsFetchInWechat ( new System.Action<bool>(onFetchCallback) );
        }
    }

	private void onFetchCallback( bool success )
	{
		m_ui.GetWidget ("btnFetch").SetButtonEnable ( success );
	}
}
