using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-24" (body: display name, type: appearance info), from DoctorProxy: uploads the avatar
/// appearance.
/// </summary>
public class UploadAvatarAppearanceCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        ProfileProxy profileProxy = base.Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        // Offline the flag stays raised, so the next sync after login uploads the look.
        if (!PELTARO.LoginManager.instance.IsLogined()) {
            return;
        }
        Dictionary<string, string> fieldsData = new Dictionary<string, string>();
        fieldsData.Add("device", profileProxy.PROFILE_VO.m_deviceID);
        fieldsData.Add("name", notification.Body as string);
        fieldsData.Add("appearance", notification.Type);
        LeanCloudHelper.Save("AvatarDoctor", fieldsData);
        profileProxy.PROFILE_VO.m_needUploadAvatar = false;
    }
}
