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

	public int GetDiscountPrice(string id, int price)
	{
		throw new NotImplementedException();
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

	public DoctorVO getRandomDoctorVO()
	{
		throw new NotImplementedException();
	}

	public void SaveAvatar(DoctorVO target, DoctorVO look)
	{
		throw new NotImplementedException();
	}

	public void newClothFaceLis()
	{
		throw new NotImplementedException();
	}

	public void refreshClothFaceLis()
	{
		throw new NotImplementedException();
	}
}
