/*
 * Serializable secretary affair record with an int affair, float parameter, description, price,
 * ticket index and animation type.
 */
using System;

[Serializable]
public class SecretaryVO
{
	public int m_affair;
	public float m_affairParam;
	public LabelString m_desc;
	public Price m_price;
	public int m_ticketIndex;
	public int m_animType;

	/// <summary>
	/// Wraps priceVal as new Price(priceVal, 1) and leaves m_animType at 0.
	/// </summary>
	public SecretaryVO(int affair, float affairParam, float priceVal, string desc, int ticketIndex)
	{
		m_affair = affair;
		m_affairParam = affairParam;
		m_price = new Price(priceVal, 1);
		m_desc = desc;
		m_ticketIndex = ticketIndex;
	}
}
