using UnityEngine;

/// <summary>Where a map item's pop-up emoji (or effect) sits, and whether one may pop now.</summary>
public class StaticItemPopEmoji : MonoBehaviour
{
	public Transform m_popNode;

	public bool m_allowPop = true;

	public bool ALLOW_POP
	{
		get { return m_allowPop; }
		set { m_allowPop = value; }
	}
}
