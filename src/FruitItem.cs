using System;
using UnityEngine;

/// <summary>A cell of the study-book screen: one book or fruit item, with the count owned.</summary>
public class FruitItem : MonoBehaviour
{
	/// <summary>Whether the item can be used now (owned and not spent).</summary>
	public bool canUse;

	public void setIcon(string itemId)
	{
		throw new NotImplementedException();
	}

	public void OnClickItem(string itemId)
	{
		throw new NotImplementedException();
	}
}
