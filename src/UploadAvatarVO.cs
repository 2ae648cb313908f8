using System;

/// <summary>
/// A doctor's look as it is uploaded and shared: face, cat layers, colours and outfit parts.
/// </summary>
[Serializable]
public class UploadAvatarVO
{
	public string m_face;
	public bool m_showLightLayer;
	public bool m_showDarkLayer;
	public bool m_showWhiteLayer;
	public string m_lightColor;
	public string m_darkColor;
	public string m_whiteColor;
	public string m_darkPattern;
	public string m_whitePattern;
	public string m_tailPattern;
	public string m_tailColor;
	public string m_tailBgColor;
	public string m_avatarBody;
	public string m_avatarArm;
	public string m_avatarFoot;
	public string m_avatarHeadOrnaments;
	public string m_avatarBodyOrnaments;
}
