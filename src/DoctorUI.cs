/*
 * Paints a layered doctor avatar from a DoctorVO. Colour layers go through SetLayer, body parts
 * are set straight from ImageList with a default image name each, and ornaments go through
 * SetOrnament. A layer is hidden by making it transparent rather than deactivating it, so every
 * layer object stays active.
 */
using UnityEngine;

/// <summary>A doctor's avatar drawn on the UI: the same layers as the map's Doctor, as UI2DSprites.</summary>
public class DoctorUI : MonoBehaviour
{
	public UI2DSprite m_lightColor;
	public UI2DSprite m_darkColor;
	public UI2DSprite m_whiteColor;
	public UI2DSprite m_tailColor;
	public UI2DSprite m_tailBgColor;
	public UI2DSprite m_face;
	public UI2DSprite m_body;
	public UI2DSprite m_rArm;
	public UI2DSprite m_lArm;
	public UI2DSprite m_rLeg;
	public UI2DSprite m_lLeg;
	public UI2DSprite m_headOrnament;
	public UI2DSprite m_bodyOrnament;
	public UI2DSprite m_ear;

	/// <summary>
	/// This is the id of the doctor last passed to SetAvatar, and it stays empty until then.
	/// </summary>
	public string m_doctorId = "";

	/// <summary>Dresses the avatar as the doctor; hidden colour layers and empty ornaments turn transparent.</summary>
	public void SetAvatar(DoctorVO doctorVO)
	{
		m_doctorId = doctorVO.m_id;
		SetLayer(m_lightColor, doctorVO.m_showLightLayer, doctorVO.m_lightColor, null, null);
		SetLayer(m_darkColor, doctorVO.m_showDarkLayer, doctorVO.m_darkColor, doctorVO.m_darkPattern, "DeepColour_00");
		SetLayer(m_whiteColor, doctorVO.m_showWhiteLayer, doctorVO.m_whiteColor, doctorVO.m_whitePattern, "DeepColour_00");
		// Tail and tail background are always shown; only the light, dark and white layers follow
		// the doctor's show flags.
		SetLayer(m_tailColor, true, doctorVO.m_tailColor, doctorVO.m_tailPattern, "tail_2");
		SetLayer(m_tailBgColor, true, doctorVO.m_tailBgColor, null, null);
		m_ear.sprite2D = ImageList.Instance.GetImage(doctorVO.m_ear, "ear_01");
		m_face.sprite2D = ImageList.Instance.GetImage(doctorVO.m_face, "平凡");
		m_body.sprite2D = ImageList.Instance.GetImage(doctorVO.m_avatarBody, "body");
		m_lArm.sprite2D = ImageList.Instance.GetImage(doctorVO.m_avatarArm, "arm");
		m_rArm.sprite2D = ImageList.Instance.GetImage(doctorVO.m_avatarArm, "arm");
		m_lLeg.sprite2D = ImageList.Instance.GetImage(doctorVO.m_avatarFoot, "foot");
		m_rLeg.sprite2D = ImageList.Instance.GetImage(doctorVO.m_avatarFoot, "foot");
		SetOrnament(m_headOrnament, doctorVO.m_avatarHeadOrnaments);
		SetOrnament(m_bodyOrnament, doctorVO.m_avatarBodyOrnaments);
	}

	protected void SetLayer(UI2DSprite layer, bool show, string color, string pattern, string defaultPattern)
	{
		// A hidden layer keeps its old sprite and only turns transparent, so a later call that
		// shows it must set the colour again, which the parse line does.
		if (!show)
		{
			layer.color = new Color(1f, 1f, 1f, 0f);
			return;
		}
		// A null pattern leaves the current sprite in place; the light and tail background layers
		// always pass null, so their images never change here.
		if (pattern != null)
		{
			layer.sprite2D = ImageList.Instance.GetImage(pattern, defaultPattern);
		}
		layer.color = NGUIText.ParseColor(color, 0);
	}

	protected void SetOrnament(UI2DSprite layer, string image)
	{
		if (string.IsNullOrEmpty(image))
		{
			layer.color = new Color(1f, 1f, 1f, 0f);
			return;
		}
		// Unlike colour layers, a shown ornament is set to opaque white, so its image is drawn
		// without a tint.
		layer.color = Color.white;
		layer.sprite2D = ImageList.Instance.GetImage(image, "");
	}
}
