using System;
using UnityEngine;

/// <summary>
/// The billboard on the map (scene object "Billboard"): shows a random BillboardType; a tap sends "09-23".
/// </summary>
public class RandomBillboard : MonoBehaviour
{
	/// <summary>The billboard shown now.</summary>
	public BillboardType m_type;

	void Start()
	{
		DoRandom();
	}

	/// <summary>A tap on the billboard (NGUI's OnClick through the map camera).</summary>
	void OnClick()
	{
		GameFacade.Instance.SendNotification("09-23", m_type);
	}

	/// <summary>Picks the next billboard at random.</summary>
	public void DoRandom()
	{
		Array types = Enum.GetValues(typeof(BillboardType));
		m_type = (BillboardType)types.GetValue(UnityEngine.Random.Range(0, types.Length));
	}
}
