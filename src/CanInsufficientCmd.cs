/*
 * Handles a "not enough currency" event. It records one more pay desire on the profile, then shows
 * a confirm box that reads the price from the notification type. The caller's MsgBoxInfo supplies
 * only the OK and cancel callbacks, which are wrapped. OK runs the caller's callback and then
 * opens the shop. When in-app purchase is allowed, OK also selects the shop tab.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class CanInsufficientCmd : SimpleCommand
{
	override public void Execute(INotification notification)
	{
		ProfileProxy profile = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
		MsgBoxInfo mbi = notification.Body as MsgBoxInfo;
		// The price travels as text in notification.Type, so a non-numeric type makes float.Parse
		// throw before the popup is built.
		float price = float.Parse(notification.Type);
		profile.AddPayDesire(1);

		if (GameChannelMgr.SharedInstance.AllowIAP)
		{
			SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(
				Localization.Get("text_225"),
				string.Format(Localization.Get("text_408"), price),
				() => {
					if (mbi.m_okCallback != null)
					{
						mbi.m_okCallback();
					}
					SendNotification(NotifyConst.NOTIFY_OPEN_SHOP);
					SendNotification(NotifyConst.NOTIFY_SELECT_SHOP, null, "TabShop");
				},
				() => {
					if (mbi.m_cancelCallback != null)
					{
						mbi.m_cancelCallback();
					}
				},
				false,
				false).SetButtonsText(Localization.Get("text_409"), Localization.Get("text_62")));
		}
		else
		{
			SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(
				Localization.Get("text_225"),
				string.Format(Localization.Get("2018_new_023"), price),
				() => {
					if (mbi.m_okCallback != null)
					{
						mbi.m_okCallback();
					}
					SendNotification(NotifyConst.NOTIFY_OPEN_SHOP);
				},
				() => {
					if (mbi.m_cancelCallback != null)
					{
						mbi.m_cancelCallback();
					}
				},
				false,
				false).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
		}
	}
}
