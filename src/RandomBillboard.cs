using System;
using UnityEngine;

/// <summary>
/// The billboard on the map (scene object "Billboard"): shows a random BillboardType; a tap sends "09-23".
/// </summary>
public class RandomBillboard : MonoBehaviour
{
	/// <summary>Picks the next billboard at random.</summary>
	public void DoRandom()
	{
		throw new NotImplementedException();
	}
}
