/*
 * Handles a tap on a billboard, using the BillboardType carried in the body. Most link types check
 * a channel flag, then show a box whose OK button opens an external page and whose cancel does
 * nothing. One type shows an info box with no link. The video-ad type offers a rewarded video that
 * grants gems at most once per cooldown. The designer type opens its popup with no channel check,
 * and unlisted types do nothing.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class ClickBillboardCmd : SimpleCommand
{
	override public void Execute(INotification notification)
	{
		// The body is unboxed directly, so a null or differently typed body throws here.
		BillboardType target = (BillboardType)notification.Body;
		switch (target)
		{
			case BillboardType.Coconut:
				// This type only shows a message with the default buttons and opens nothing.
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_bill1")));
                }
				break;

			case BillboardType.NaughtyKitties:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_bill2"), () => {
						Application.OpenURL("https://apps.example/app/100001");
					}, () => {}, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;

			case BillboardType.OneTapHero:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_bill3"), () => {
						Application.OpenURL("https://social.example/studio");
					}, () => {}, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;

			case BillboardType.MovieAD:
				// Gated by the video-ad flag rather than the outside-link flag.
				if (GameChannelMgr.SharedInstance.AllowVideoAD)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_bill4"), () => {
						AdProxy ad = Facade.RetrieveProxy("proxy_ad") as AdProxy;
						// The first callback runs when the video succeeds and the second when it
						// fails. Only success can grant a reward.
						ad.ShowVideoAd(() => {
							ProfileProxy profile = GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy;
							ProfileVO profileVo = profile.PROFILE_VO;
							RemoteConfigProxy rc = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;

							// Elapsed profile time is compared with the remote "BillboardColldown"
							// value, default 28800, in the same units as m_time. With m_time 30000
							// and a last time of 0, the difference of 30000 grants the reward.
							// Inside the cooldown the watched video grants nothing and shows no
							// message.
							if ((profile.PROFILE_VO.m_time - profile.PROFILE_VO.m_lastBillBoardTime) >= rc.GetNumParam1("BillboardColldown", 28800f))
							{
								// The cooldown restarts from the current profile time before the
								// reward is sent.
								profileVo.m_lastBillBoardTime = profileVo.m_time;

								RewardVO reward = new RewardVO();
								reward.m_rewardType = RewardVO.TYPE_GEM; //gem
								// The gem count comes from remote config, default 5, and is
								// truncated to an int.
								reward.m_count = (int)rc.GetNumParam1("BillboardGem", 5f);

								SendNotification(NotifyConst.NOTIFY_REWARD_PICK, new RewardVO[]{ reward });

								// Looks up the scene object named "Billboard" and calls DoRandom
								// on its RandomBillboard component after a reward.
								GameObject.Find("Billboard").GetComponent<RandomBillboard>().DoRandom();
							}
						}, () => {
							// Shown when the video fails to play or finish, so the player is told
							// no reward follows.
							SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_628")));
						});
					}, () => {}, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;

			case BillboardType.SodaWorld:
				// This link type is gated by its own channel flag, not by AllowOutsideLink.
				if (GameChannelMgr.SharedInstance.AllowSodaWorldAD)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_bill5"), () => {
						Application.OpenURL("https://apps.example/app/100002");
					}, () => {}, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;

			case BillboardType.Designer:
                // Opens the designer popup without any channel check.
                SendNotification(NotifyConst.NOTIFY_POPUP_DESIGNER);
                break;

			case BillboardType.HomeBehind:
				// This case and every later one repeat the same outside-link pattern and differ
				// only in the text key and the page opened.
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_billHB"), () => { 
						Application.OpenURL("https://apps.example/app/100003");
					}, () => { }, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;
			case BillboardType.FanXiao:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_billFX"), () => {
						Application.OpenURL("https://games.example/app/100004/");
					}, () => { }, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;
			case BillboardType.Shio:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_billShio"), () => {
						Application.OpenURL("https://games.example/app/100005/");
					}, () => { }, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;
			case BillboardType.EggXEgg:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_billEggXEgg"), () => {
						Application.OpenURL("https://apps.example/app/100006");
					}, () => { }, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;
			case BillboardType.TaoBao:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_billTB"), () => {
						Application.OpenURL("https://shop.example/");
					}, () => { }, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;
			case BillboardType.MonsterChef:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_billMonsterChif"), () => {
						Application.OpenURL("https://apps.example/app/100007");
					}, () => { }, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;
			case BillboardType.Opps2:
				if (GameChannelMgr.SharedInstance.AllowOutsideLink)
				{
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("lzl_billt"), Localization.Get("lzl_billOpps2"), () => {
						Application.OpenURL("https://apps.example/app/100008");
					}, () => { }, false, false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
				}
				break;
		}
        
	}
}
