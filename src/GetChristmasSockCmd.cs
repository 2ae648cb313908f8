/*
 * Grants one Christmas sock by announcing a one-item reward list, then sends the notification that
 * saves the sock state, in that order.
 */
using UnityEngine;

public class GetChristmasSockCmd : PureMVC.Patterns.SimpleCommand
{

	public override void Execute (PureMVC.Interfaces.INotification notification)
	{
		ProfileProxy profileProxy = Facade.RetrieveProxy (ProfileProxy.NAME) as ProfileProxy;

		RewardVO[] rr = new RewardVO[]
			{
				new RewardVO(RewardVO.TYPE_CHRISTMAS_SOCK,1,null)
			};

		SendNotification (NotifysConst.ANNOUNCE_GET_REWARD, rr);
		SendNotification (NotifysConst.ANNOUNCE_SAVE_CHRISTMAS_SOCK);
	}
}
