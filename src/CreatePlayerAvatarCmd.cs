using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-12" (type: name), from BossRoomMediator: creates the player's avatar doctor.
/// </summary>
public class CreatePlayerAvatarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        // One avatar doctor per player.
        if (profileProxy.HasCreatedAvatar()) return;
        DoctorVO doctor = GameUtils.CreateRandomDoctor();
        // The typed name is the whole display name.
        doctor.m_lastName = "";
        doctor.m_firstName = notification.Type;
        doctor.m_isLock = true;
        doctorProxy.AddIdleDoctor(doctor, null, true, true);
        profileProxy.PROFILE_VO.m_avatarDoctor = doctor.m_id;
        profileProxy.PROFILE_VO.m_needUploadAvatar = true;
        SendNotification("10-06");
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }
}
