/*
 * Notice record with a number, text, image URL and its texture, rewards, a time, and language and
 * version arrays; the constructor leaves image URL and the arrays null, not empty.
 */
using System;
using UnityEngine;

public class AfficheVO
{
	public int m_num;
	public string m_text;
	public string m_imageUrl;
	public RewardVO[] m_rewards;
	public Texture2D m_texture;
	public DateTime m_time;
	public string[] m_language;
	public string[] m_version;

	public AfficheVO()
	{
		m_num = 0;
		m_text = "";
		m_imageUrl = null;
		m_rewards = null;
		m_language = null;
		m_version = null;
	}
}
