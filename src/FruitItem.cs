using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A cell of the study-book screen: one book or fruit item, with the count owned.</summary>
public class FruitItem : MonoBehaviour
{
	/// <summary>The reward type of each item, for its icon.</summary>
	static readonly Dictionary<string, int> m_rewardTypes = new Dictionary<string, int> {
		{ "30101", 35 }, { "30102", 36 }, { "30103", 37 }, { "30111", 38 }, { "30112", 39 }, { "30113", 40 },
		{ "30121", 41 }, { "30122", 42 }, { "30123", 43 }, { "30201", 44 }, { "30211", 45 }, { "30221", 46 },
		{ "30301", 50 }, { "30311", 51 }, { "30321", 52 }, { "30401", 81 }, { "30411", 82 }, { "30421", 83 }, { "30422", 86 }
	};

	public UISprite icon;
	public UILabel txtNum;
	public GameObject selected;

	/// <summary>Whether the item can be used now (owned and not spent).</summary>
	public bool canUse;

	protected string m_itemId;

	/// <summary>
	/// Shows the item with its icon and the count owned, unframed. Any other string (after a use)
	/// keeps the cell's item and redraws its count.
	/// </summary>
	public void setIcon(string itemId)
	{
		int rewardType;
		if (m_rewardTypes.TryGetValue(itemId, out rewardType))
		{
			m_itemId = itemId;
			RewardVO reward = new RewardVO();
			reward.m_rewardType = rewardType;
			string sprite, atlas;
			reward.GetIcon(out sprite, out atlas);
			icon.atlas = ResourceCache.Load<UIAtlas>("Atlas/" + atlas);
			icon.spriteName = sprite;
		}
		int count = (GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy).GetBookNumById(m_itemId);
		txtNum.text = count.ToString();
		canUse = count > 0;
		// A redraw (after a use) clears the selection, as the screen does.
		selected.SetActive(false);
	}

	/// <summary>The tapped item is framed; tapped again, or another one tapped, the frame goes.</summary>
	public void OnClickItem(string itemId)
	{
		selected.SetActive(itemId == m_itemId && !selected.activeSelf);
	}
}
