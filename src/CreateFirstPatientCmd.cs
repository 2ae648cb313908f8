using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-05": creates the first patient.
/// </summary>
public class CreateFirstPatientCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroom = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        HospitalProxy hospital = Facade.RetrieveProxy("proxy_hospital") as HospitalProxy;
        BridgeProxy bridge = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        // The tutorial's patient of the first room, standing at the room (tapping it sends "05-04").
        string roomId = sickroom.SICKROOM_LIST[0].m_id;
        SendNotification("05-01", "Hospital", roomId);
        Patient patient = bridge.CREATED_PATIENT;
        patient.m_isFirstPatient = true;
        patient.IS_VIP = false;
        int x, y;
        GameUtils.CalculateSickroomPositioin(roomId, out x, out y);
        hospital.TILE_MAP.AddMoveableItem(patient, new WaittingArea(x, y));
    }
}
