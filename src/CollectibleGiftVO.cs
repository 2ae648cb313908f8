/*
 * Collectible gift record: icon, dropped group id with possibility and rarity, and a weighted pill
 * id.
 */
using UnityEngine;

public class CollectibleGiftVO
{
	public string m_id;

	public string m_icon;

	public string m_droppedGroupId;

	public float m_droppedPossibility;

	public int m_dropRare;

	public string m_pillID;

	public int m_pillWeight;
}
