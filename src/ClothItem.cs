using UnityEngine;

/// <summary>One face or clothing set in the dressing lists, with a frame (kuang) on the one the doctor wears.</summary>
public class ClothItem : MonoBehaviour
{
	public UI2DSprite icon;
	public GameObject kuang;

	public int m_index;
	protected ClothingGroupVO m_clothingGroup;
	protected FaceAvatarVO m_face;

	/// <summary>Shows a clothing set (cgv) or a face (fav); the other is null.</summary>
	public void setIcon(ClothingGroupVO cgv, FaceAvatarVO fav, int index)
	{
		m_index = index;
		m_clothingGroup = cgv;
		m_face = fav;
		icon.sprite2D = ImageList.Instance.GetImage((fav != null) ? fav.m_avatar : cgv.m_avatarBody);
	}

	/// <summary>Frames the item when it is the given clothing set or face.</summary>
	public void showkuang(ClothingGroupVO cgv, FaceAvatarVO fav)
	{
		bool worn = (fav != null) ? (m_face != null && m_face.m_id == fav.m_id)
			: (cgv != null && m_clothingGroup != null && m_clothingGroup.m_id == cgv.m_id);
		kuang.SetActive(worn);
	}
}
