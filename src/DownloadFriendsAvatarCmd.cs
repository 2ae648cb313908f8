using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "09-25", from DoctorProxy: downloads the friends' avatar doctors.
/// </summary>
public class DownloadFriendsAvatarCmd : SimpleCommand
{
    /// <summary>Each friend's doctor takes the look its owner last uploaded ("AvatarDoctor", by device).</summary>
    public override void Execute(INotification notification)
    {
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        foreach (DoctorVO doctor in doctorProxy.DOCTOR_LIST.ToArray())
        {
            if (doctor.m_comeFrom == 2 && !string.IsNullOrEmpty(doctor.m_device))
                sync(doctorProxy, doctor);
        }
    }

    async void sync(DoctorProxy doctorProxy, DoctorVO doctor)
    {
        LeanCloud.AVObject record = await LeanCloudHelper.Find("AvatarDoctor", "device", doctor.m_device);
        if (record == null)
            return;
        doctorProxy.ApplyAppearanceToDoctor(JsonTool.Deserialize<UploadAvatarVO>(record["appearance"] as string), doctor);
        ThreadMgr.SharedInstance.SendNotification("09-20", null, doctor.m_uniqueID);
    }
}
