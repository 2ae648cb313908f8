/*
 * Handles a tap on the sickroom whose id is the notification type. Taps are ignored while a popup
 * is open or the map mode is 1 or hand-on. Otherwise the map moves into the room when needed. A
 * non-null body then triggers an action by room status: a locked room shows a notice, a room with
 * waiting patients or a full room is harvested, and a find or clocking room returns to available.
 * An available room with nothing to harvest may clear the current patient.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ClickSickroomCmd : SimpleCommand
{
	override public void Execute(INotification notification)
	{
        HospitalProxy hospital = Facade.RetrieveProxy("proxy_hospital") as HospitalProxy;
        BridgeProxy bridge = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        if (bridge.HAS_POPUP_UI)
        {
            return;
        }
        
        if (hospital.MAP_MODE == 1 || hospital.MAP_MODE == GameConst.MapMode.handOn)
        {
            return;
        }

        SickroomProxy sickroom = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;

        string sickroomId = notification.Type;
        SickroomStatusVO sickroomStatus = sickroom.GetSickroomStatusById(sickroomId);

        // Navigation is skipped only when the map is already showing this same room.
        if (hospital.MAP_MODE == GameConst.MapMode.normal || hospital.CURRENT_SICKROOM != sickroomId)
        {
            SendNotification(NotifyConst.NOTIFY_MAP_INTO_SICKROOM, null, sickroomId);
        }

		// A null body means navigation only: no harvest, chest collection or notice follows.
		if (notification.Body == null)
		{
			return;
		}

        bool valid = false;
        // The status is captured before the switch because the find and clocking case sets it to
        // available. Without this, a chest room just collected would also enter the VIP check
        // below.
        int roomStatusType = sickroomStatus.m_status;

		switch (sickroomStatus.m_status)
		{
			case GameConst.SICKROOM_STATUS_LOCKED:

                SendNotification(NotifyConst.NOTIFY_POPUP_MESSAGE, new MsgBoxInfo(Localization.Get("text_183"), Localization.Get("text_187")));
                break;

            case GameConst.SICKROOM_STATUS_AVAILABLE:
                // An available room is harvested only when patients are waiting. Otherwise the tap
                // just plays a click.
                if (sickroomStatus.m_unharvestSickman > 0)
                {
                    playTapEffect(sickroomId);
                    sickroom.HarvestSickroom(sickroomId);
                    sickroom.RefreshSickroomStar(sickroomId);
                    valid = true;
                }
                else
                {
                    AudioMgr.SharedInstance.PlayButtonClickSE();
                }
                break;

			case GameConst.SICKROOM_STATUS_FULL:
                playTapEffect(sickroomId);
                sickroom.HarvestSickroom(sickroomId);
                sickroom.RefreshSickroomStar(sickroomId);
                valid = true;
                break;

            case GameConst.SICKROOM_STATUS_FIND:
            case GameConst.SICKROOM_STATUS_CLOCKING:
                //宝箱
                playTapEffect(sickroomId);
                AudioMgr.SharedInstance.PlayButtonGetCoinSE();
                // Collecting the chest returns the room to available and plays the coin sound
                // instead of harvesting.
                sickroom.ChangeSickroomStatus(sickroomId, GameConst.SICKROOM_STATUS_AVAILABLE);
                SendNotification(NotifyConst.NOTIFY_HAPPY);
                break;

			default:
                break;
		}

        // Reached only for an available room whose tap harvested nothing.
        if (!valid && roomStatusType == GameConst.SICKROOM_STATUS_AVAILABLE)
        {
            // The mediator is registered per room as "mediator_sickroom_" plus the id, e.g. id "5"
            // gives "mediator_sickroom_5".
            SickroomMediator sm = Facade.RetrieveMediator("mediator_sickroom_" + sickroomId) as SickroomMediator;
            // The current patient is cleared and the room refreshed only when the room shows a VIP
            // and has a doctor assigned.
            if (sm.IsCurrentPatientVIP && (sickroomStatus.m_status == GameConst.SICKROOM_STATUS_AVAILABLE) && !string.IsNullOrEmpty(sickroomStatus.m_doctor))
            {
                bridge.CURRENT_PATIENT = null;
                SendNotification(NotifyConst.NOTIFY_ROOM_STATUS_REFRESH, true, sickroomId);
            }
        }
	}

    /// <summary>
    /// Converts the room id into grid coordinates with GameUtils and sends a DropInfo there, with
    /// zeros for its first two values, under the literal notification name "06-18".
    /// </summary>
    private void playTapEffect(string sickroomId)
    {
        int gridX, gridY;
        GameUtils.CalculateSickroomPositioin(sickroomId, out gridX, out gridY);
        SendNotification("06-18", new DropInfo(0, 0, gridX, gridY));
    }
}
