using System;

/// <summary>
/// An object placed on the hospital map: grid position and footprint, kind (m_type), map entity
/// index (negative for none), owning sickroom id, draw order offset and its flags.
/// </summary>
[Serializable]
public class StaticItemVO
{
	public int m_x;
	public int m_y;
	public int m_width;
	public int m_height;
	public int m_type;
	public int m_entity = -1;
	public string m_roomID;
	public int m_zOrder;
	public bool m_block;
	public bool m_enable = true;
	public bool m_visible = true;
}
