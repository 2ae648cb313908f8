/*
 * Shows the share code for a story node: the node id comes from notification.Type and the expiry
 * from the DateTime body, stored as UTC. When QR codes are disabled, the VO text is replaced by a
 * prefixed short code from TimelineMediator.
 */
using System;

public class GenStoryNodeQRCmd : PureMVC.Patterns.SimpleCommand
{

	public override void Execute (PureMVC.Interfaces.INotification notification)
	{
		BridgeProxy bridgeProxy = Facade.RetrieveProxy (BridgeProxy.NAME) as BridgeProxy;

		DateTime NOW = (DateTime)notification.Body;

		SwapStoryNodeVO sssv = new SwapStoryNodeVO ();
		sssv.m_storyNodeId = notification.Type;
		sssv.m_expireTime = NOW.ToUniversalTime ();

		bridgeProxy.NET_TIME = NOW;

		string content = sssv.ToText ();

		if (!GameDefines.CAN_USE_QRCODE) {
			content = QRShowMediator.CODE_ONLY_PREFIX + TimelineMediator.GetStoryNodeCode (sssv.m_storyNodeId);
		}

		SendNotification (NotifysConst.ANNOUNCE_SHOW_QR_VIEW, notification.Type, content);
	}
}
