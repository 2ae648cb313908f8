using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random values from 0 to maxValue drawn like cards from a shuffled deck that holds copies of
/// each value; when the deck is empty it is filled and shuffled again. So over each deck every
/// value comes up exactly copies times.
/// </summary>
public class RandomCardStack
{
	protected int m_maxValue;

	protected int m_copies;

	protected List<int> m_cards = new List<int>();

	public RandomCardStack(int maxValue, int copies)
	{
		m_maxValue = Mathf.Max(0, maxValue);
		m_copies = Mathf.Max(1, copies);
	}

	public int NextValue
	{
		get
		{
			if (m_cards.Count == 0)
			{
				for (int value = 0; value <= m_maxValue; value++)
				{
					for (int i = 0; i < m_copies; i++)
					{
						m_cards.Add(value);
					}
				}
			}
			int index = Random.Range(0, m_cards.Count);
			int card = m_cards[index];
			m_cards.RemoveAt(index);
			return card;
		}
	}
}
