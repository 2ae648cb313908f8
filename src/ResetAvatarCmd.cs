using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-19", from BossRoomMediator: resets the player's avatar doctor.
/// </summary>
public class ResetAvatarCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        string avatarId = profileProxy.PROFILE_VO.m_avatarDoctor;
        if (doctorProxy.GetDoctorById(avatarId) == null) return;
        // A reset ticket first, else the gem price (ResetDoctorCost, 50 by default).
        if (!RenameAvatarDoctorCmd.PayTicketOrGems(profileProxy, ref profileProxy.PROFILE_VO.m_resetDoctorTiekct, "ResetDoctorCost", 50f)) return;
        doctorProxy.ResetDoctor(avatarId);
        doctorProxy.SyncSelfAvatarDoctor(true);
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }
}
