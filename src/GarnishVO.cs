/*
 * Two garnish records: a placed item with prefab, size, music and coin or gem cost, and a
 * replaceable one that uses an image set instead; both carry an unlock level, designer id and
 * unlock switch.
 */
using UnityEngine;

public class ItemGarnishVO
{
	public string m_id;
	public LabelString m_displayName;
	public int m_coinCost;
	public int m_gemCost;
	public string m_previewImg;
	public string m_prefabName;
	public int m_size;
	public int m_unlockLevel;
	public string m_music;
	public string m_designerID;
	public string m_unlockSwitch;
}

public class ReplaceableGarnishVO
{
	public string m_id;
	public LabelString m_displayName;
	public int m_coinCost;
	public int m_gemCost;
	public string m_previewImg;
	public string[] m_imageSet;
	public int m_unlockLevel;
	public string m_designerID;
	public string m_unlockSwitch;
}
