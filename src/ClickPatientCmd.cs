/*
 * Handles a tap on a patient in the sickroom whose id arrives as the notification type, and does
 * nothing in hand-on map mode. A true body means the player is searching for the VIP. The first
 * find marks the room, and when one of its three missions is type 2 it also refreshes the room,
 * missions and star and announces the find. Otherwise mission trigger 22 is reported, and any
 * current patient on the bridge is stopped and given a single waiting line.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class ClickPatientCmd : SimpleCommand
{
	override public void Execute(INotification notification)
	{
		SickroomProxy sickroom = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
		MissionProxy mission = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
		BridgeProxy bridge = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        HospitalProxy hospital = Facade.RetrieveProxy("proxy_hospital") as HospitalProxy;

		SickroomVO room = sickroom.GetSickroomById(notification.Type);
		// Room and status are looked up before the mode check, so an unknown room id fails even in
		// hand-on mode.
		SickroomStatusVO roomStatus = sickroom.GetSickroomStatusById(room.m_id);

        if (hospital.MAP_MODE == GameConst.MapMode.handOn)
        {
            return;
        }

        bool wantFindMan = (bool)notification.Body;

		if (wantFindMan)
		{
			// Only the first find sets the flag and returns. A repeated find falls through to the
			// current-patient handling below, and so does a plain tap.
			if (!roomStatus.m_foundVIP)
			{
				roomStatus.m_foundVIP = true;

				// Missions of type 2 are the ones that depend on the found VIP, so only then are
				// room, missions and stars refreshed.
				if (room.m_missionA.m_missionType == 2 ||
				    room.m_missionB.m_missionType == 2 ||
				    room.m_missionC.m_missionType == 2)
				{
					SendNotification(NotifyConst.NOTIFY_ROOM_STATUS_REFRESH, null, room.m_id);

					// refresh mission status
					mission.RefreshMissionStatus();

                    sickroom.RefreshSickroomStar(room.m_id);
					// pop up notification
					SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("text_185"), string.Format(Localization.Get("text_186"), room.m_displayName)));
				}
				return;
			}
		}
		else
		{
			SendNotification(NotifyConst.NOTIFY_CHECK_MISSION, new MissionTriggerVO(22, 1));//接触病人任务
		}


		if (bridge.CURRENT_PATIENT != null)
		{
            // From hand-off mode the map is first switched into on/off mode before the waiting
            // line is shown.
            if (hospital.MAP_MODE == GameConst.MapMode.handOff)
            {
                SendNotification(NotifyConst.NOTIFY_MAP_INTO_ONOFF);
            }

			WaittingArea wa = new WaittingArea(bridge.CURRENT_PATIENT.X, bridge.CURRENT_PATIENT.Y);

			StaticItemPopEmoji popEmoji = bridge.CURRENT_PATIENT.GetComponent<StaticItemPopEmoji>();
            bridge.CURRENT_PATIENT.StopWalk();
			// The pop node's local offset places the line at the emoji. Without that component the
			// WaittingArea keeps its constructed offsets.
			if (popEmoji != null)
			{
				Vector3 v = popEmoji.m_popNode.localPosition;
				wa._offsetX = v.x;
				wa._offsetY = v.y;
			}

			// The patient's GameObject name goes in as the type so the receiver can tell which
			// patient the line belongs to.
			SendNotification(NotifyConst.NOTIFY_SINGLE_WAITING_LINE, wa, bridge.CURRENT_PATIENT.gameObject.name);
		}
    }
}
