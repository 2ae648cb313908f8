using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "03-02": sends a patient away.
/// </summary>
public class PackOffPatientCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        // Body: the Patient. It leaves the map and goes back to the pool.
        Patient patient = notification.Body as Patient;
        BridgeProxy bridge = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        HospitalProxy hospital = Facade.RetrieveProxy("proxy_hospital") as HospitalProxy;
        if (bridge.CURRENT_PATIENT == patient)
            bridge.CURRENT_PATIENT = null;
        patient.CleanNotation();
        hospital.TILE_MAP.RemoveMoveableItem(patient);
        ObjectPool.SharedInstance.DestroyGO(patient.gameObject, "");
    }
}
