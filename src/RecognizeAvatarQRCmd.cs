using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "18-04" (body: DateTime net time, type: QR text), from BossRoomMediator and TimelineMediator:
/// adds the friend's doctor from the code.
/// </summary>
public class RecognizeAvatarQRCmd : SimpleCommand
{
    /// <summary>The doctor of the code joins as a friend's doctor (it keeps the friend's device to sync its look);
    /// a code that does not read shows text_342. "18-12" ends the scan.</summary>
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        SwapAvatarInfoVO info = SwapAvatarInfoVO.CreateFromText(notification.Type);
        if (info == null || info.m_doctor == null)
        {
            SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_342")));
            SendNotification("18-12", null, "true");
            return;
        }
        info.m_doctor.m_comeFrom = 2;
        info.m_doctor.m_device = info.m_deviceId;
        doctorProxy.AddIdleDoctor(info.m_doctor);
        profileProxy.PROFILE_VO.m_lastScanAvatarTime = profileProxy.PROFILE_VO.m_time;
        SendNotification("18-12", null, "true");
    }
}
