using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-21" (type: new name), from BossRoomMediator: renames the avatar doctor.
/// </summary>
public class RenameAvatarDoctorCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        DoctorVO doctor = doctorProxy.GetDoctorById(profileProxy.PROFILE_VO.m_avatarDoctor);
        string name = notification.Type;
        if (doctor == null || string.IsNullOrEmpty(name) || GameUtils.IsBlankString(name)) return;
        // A rename ticket first, else the gem price (RenameDoctorCost, 200 by default).
        if (!PayTicketOrGems(profileProxy, ref profileProxy.PROFILE_VO.m_renameDoctorTicket, "RenameDoctorCost", 200f)) return;
        doctor.m_lastName = "";
        doctor.m_firstName = name;
        doctorProxy.SyncSelfAvatarDoctor(true);
        SendNotification("09-22", null, doctor.m_id);
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
    }

    /// <summary>Uses one ticket, or pays the remote-config gem price; false (with the shortage message) when neither.</summary>
    public static bool PayTicketOrGems(ProfileProxy profileProxy, ref int ticket, string costKey, float defaultCost)
    {
        if (ticket > 0)
        {
            ticket--;
            return true;
        }
        Price price = new Price((GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy).GetNumParam1(costKey, defaultCost), 1);
        if (GameUtils.CheckIfMoneyInsufficient(profileProxy, price,
            new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
        {
            return false;
        }
        profileProxy.SpendMoney(price);
        return true;
    }
}
