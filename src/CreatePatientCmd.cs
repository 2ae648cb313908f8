using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-01" (body: "GameUI", type: sickroom id), from SickHistoryMediator: creates a patient for the
/// room.
/// </summary>
public class CreatePatientCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SickroomProxy sickroom = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        SickProxy sick = Facade.RetrieveProxy("proxy_sick") as SickProxy;
        PatientProxy patients = Facade.RetrieveProxy("proxy_patient") as PatientProxy;
        BridgeProxy bridge = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        // The patient of the room's illness, on the layer the body names; the VIP by its probability.
        SickroomVO room = sickroom.GetSickroomById(notification.Type);
        PatientVO patientVO = patients.GetPatientById(sick.GetSickById(room.m_sickName).m_patientID);
        GameObject go = ObjectPool.SharedInstance.CreateGO("Prefabs/Patient/" + patientVO.m_prefabName, notification.Body as string, null, true);
        Patient patient = go.GetComponent<Patient>();
        patient.m_patientVO = patientVO;
        patient.m_sickroomId = room.m_id;
        patient.m_name = patientVO.m_id;
        patient.IS_VIP = UnityEngine.Random.value < patientVO.m_vipProbability;
        bridge.CREATED_PATIENT = patient;
    }
}
