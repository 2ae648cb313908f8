/*
 * Collects the pending coin and butter of one sickroom. The room id comes from notification.Type
 * and an int from the body, and a value of zero or less returns before anything changes. Otherwise
 * the pending amounts are taken out of the room status. They then either go to a drop animation at
 * the room's position or are added straight to the profile with mission triggers.
 */
using UnityEngine;

public class HarvestIncomeCmd : PureMVC.Patterns.SimpleCommand
{

	public override void Execute (PureMVC.Interfaces.INotification notification)
	{
		SickroomProxy sickroomProxy = Facade.RetrieveProxy (SickroomProxy.NAME) as SickroomProxy;
		EventProxy eventProxy = Facade.RetrieveProxy (EventProxy.NAME) as EventProxy;
		ProfileProxy pro = Facade.RetrieveProxy (ProfileProxy.NAME) as ProfileProxy;

		BridgeProxy bridgeProxy = Facade.RetrieveProxy (BridgeProxy.NAME) as BridgeProxy;

		string sickroomId = notification.Type;
		SickroomVO sickroom = sickroomProxy.GetSickroomById (sickroomId);
		SickroomStatusVO status = sickroomProxy.GetSickroomStatusById (sickroomId);
		// The body must be a boxed int. It only gates the harvest and is passed to the harvest
		// mission trigger.
		int calculateTime = (int)notification.Body;

		if (calculateTime <= 0) {
			return;
		}

		SendNotification (NotifysConst.ANNOUNCE_MISSION_TRIGGER, new MissionTriggerVO (MissionTriggerVO.TRINGGER_HARVEST_COIN, calculateTime, sickroomId));

		float realCoin = status.m_unharvestCoin;
		float realButter = status.m_unharvestButter;

		// Zeroing before the branch means a repeated call collects nothing until the room accrues
		// again.
		status.m_unharvestCoin = 0;
		status.m_unharvestButter = 0;

		int x, y;

		if (GameUtils.CalculateSickroomPositioin (sickroomId, out x, out y))
		{
			// For example, a LAST_SLEEP_TIME of 100 with profile time 106 takes the drop path,
			// while a time of 105 or less falls through to direct credit. Only the drop path
			// resets the maintenance cost.
			if (bridgeProxy.LAST_SLEEP_TIME + 5 < pro.PROFILE_VO.m_time) { 
				DropInfo dropInfo = new DropInfo (realCoin, realButter, x, y);
				status.m_maintenanceCost = 0;
				SendNotification (NotifysConst.ANNOUNCE_DROP_COIN, dropInfo);
				eventProxy.TriggerEvent (EventsConstances.SICKROOM_COINCOLLECT, sickroom.m_id);
				return;
			}
		}
		pro.UpdateCoin (realCoin);
		pro.UpdateButter (realButter);

		// The casts truncate, so 12.7 coins raise a trigger of 12.
		SendNotification (NotifysConst.ANNOUNCE_MISSION_TRIGGER, new MissionTriggerVO (MissionTriggerVO.TRIGGER_COIN, (int)realCoin));
		SendNotification (NotifysConst.ANNOUNCE_MISSION_TRIGGER, new MissionTriggerVO (MissionTriggerVO.TRIGGER_BUTTER, (int)realButter));
	}
}
