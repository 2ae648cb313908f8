/*
 * Serializable record of a decoration's width, height and prefab name; the default constructor
 * gives a 0 by 0 size and a null prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class DecorationVO
{
	public int m_width;

	public int m_height;

	public string m_prefabName;

	public DecorationVO()
	{
		m_width = 0;
		m_height = 0;
		m_prefabName = null;
	}

	public DecorationVO(int wid, int hei, string prefabName, bool isBlock)
	{
		m_width = wid;
		m_height = hei;
		m_prefabName = prefabName;
	}
}
