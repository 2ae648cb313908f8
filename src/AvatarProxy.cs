using System;
using PureMVC.Patterns;

/// <summary>
/// Dressing doctors: outfit and face prices, random looks and saving a new look.
/// </summary>
public class AvatarProxy : Proxy
{
	public new const string NAME = "proxy_avatar";

	public AvatarProxy() : base(NAME)
	{
	}

	/// <summary>The gem price after the remote discount "Discount"+id (percent to pay, -99 when none), truncated.</summary>
	public int GetDiscountPrice(string id, int price)
	{
		RemoteConfigProxy remoteConfigProxy = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
		int discount = remoteConfigProxy.GetNumParam1ToInt("Discount" + id, -99);
		return discount == -99 ? price : (int)(price * ((float)discount / 100.0f));
	}

	/// <summary>Puts the outfit's parts on the doctor.</summary>
	public void SetDoctorCGV(DoctorVO doctor, ClothingGroupVO clothingGroup)
	{
		doctor.m_avatarBody = clothingGroup.m_avatarBody;
		doctor.m_avatarArm = clothingGroup.m_avatarArm;
		doctor.m_avatarFoot = clothingGroup.m_avatarFoot;
		doctor.m_avatarHeadOrnaments = clothingGroup.m_avatarHeadOrnaments;
		doctor.m_avatarBodyOrnaments = clothingGroup.m_avatarBodyOrnaments;
	}

	/// <summary>Whether the two doctors look the same (face, cat layers, colours, outfit).</summary>
	public bool isSameAppearance(DoctorVO a, DoctorVO b)
	{
		return a.m_face == b.m_face && a.m_ear == b.m_ear
			&& a.m_showLightLayer == b.m_showLightLayer && a.m_showDarkLayer == b.m_showDarkLayer && a.m_showWhiteLayer == b.m_showWhiteLayer
			&& a.m_lightColor == b.m_lightColor && a.m_darkColor == b.m_darkColor && a.m_whiteColor == b.m_whiteColor
			&& a.m_darkPattern == b.m_darkPattern && a.m_whitePattern == b.m_whitePattern && a.m_tailPattern == b.m_tailPattern
			&& a.m_tailColor == b.m_tailColor && a.m_tailBgColor == b.m_tailBgColor
			&& a.m_avatarBody == b.m_avatarBody && a.m_avatarArm == b.m_avatarArm && a.m_avatarFoot == b.m_avatarFoot
			&& a.m_avatarHeadOrnaments == b.m_avatarHeadOrnaments && a.m_avatarBodyOrnaments == b.m_avatarBodyOrnaments;
	}

	/// <summary>A new doctor with a random cat, and a face and outfit drawn evenly from the available ones.</summary>
	public DoctorVO getRandomDoctorVO()
	{
		DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
		DoctorVO doctor = new DoctorVO();
		GameUtils.CreateRandomDoctor(doctor);
		doctor.m_face = doctorProxy.GetRandomFaceWithoutWeight().m_avatar;
		SetDoctorCGV(doctor, doctorProxy.GetRandomClothingGroupWithoutWeight());
		return doctor;
	}

	/// <summary>Puts the look (face, cat layers, colours, outfit) on the target doctor.</summary>
	public void SaveAvatar(DoctorVO target, DoctorVO look)
	{
		target.m_face = look.m_face;
		target.m_ear = look.m_ear;
		target.m_showLightLayer = look.m_showLightLayer;
		target.m_showDarkLayer = look.m_showDarkLayer;
		target.m_showWhiteLayer = look.m_showWhiteLayer;
		target.m_lightColor = look.m_lightColor;
		target.m_darkColor = look.m_darkColor;
		target.m_whiteColor = look.m_whiteColor;
		target.m_darkPattern = look.m_darkPattern;
		target.m_whitePattern = look.m_whitePattern;
		target.m_tailPattern = look.m_tailPattern;
		target.m_tailColor = look.m_tailColor;
		target.m_tailBgColor = look.m_tailBgColor;
		target.m_avatarBody = look.m_avatarBody;
		target.m_avatarArm = look.m_avatarArm;
		target.m_avatarFoot = look.m_avatarFoot;
		target.m_avatarHeadOrnaments = look.m_avatarHeadOrnaments;
		target.m_avatarBodyOrnaments = look.m_avatarBodyOrnaments;
	}

	/// <summary>The dressing screen opens on fresh face and outfit lists (owned items included).</summary>
	public void newClothFaceLis()
	{
		(Facade.RetrieveProxy("proxy_doctor") as DoctorProxy).BuildStaticData(true);
	}

	/// <summary>Leaving the dressing screen: the lists take in what was bought there.</summary>
	public void refreshClothFaceLis()
	{
		(Facade.RetrieveProxy("proxy_doctor") as DoctorProxy).BuildStaticData(true);
	}
}
