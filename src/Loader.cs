using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills its object with one copy of the item template per data index and lets the screen draw
/// each copy. All items stay live, so INDEX_FROM (the data index of ITEM_LIST[0]) is 0.
/// </summary>
public class Loader : MonoBehaviour
{
	public delegate void SET_ITEM(GameObject go, int index);

	public delegate void RELEASE_ITEM(GameObject go);

	/// <summary>The item template; when unset, the child named "Item" (kept hidden).</summary>
	public GameObject m_itemPrefab;

	protected List<GameObject> m_itemList = new List<GameObject>();

	protected RELEASE_ITEM m_releaseItem;

	public List<GameObject> ITEM_LIST
	{
		get { return m_itemList; }
	}

	public int INDEX_FROM { get; protected set; }

	/// <summary>
	/// Builds count items and calls setItem for each, index by index. The previous items are
	/// released (through the release callback of the previous Load) and removed first; with
	/// keepItems they are kept and drawn again instead, and only the missing ones are built.
	/// With reposition the UIGrid on this object lays the items out again.
	/// </summary>
	public void Load(int count, SET_ITEM setItem, RELEASE_ITEM releaseItem = null, bool keepItems = false, bool reposition = true)
	{
		if (!keepItems)
		{
			Clear();
		}
		else
		{
			while (m_itemList.Count > count)
			{
				RemoveItem(m_itemList[m_itemList.Count - 1]);
			}
		}
		m_releaseItem = releaseItem;
		INDEX_FROM = 0;
		GameObject template = GetTemplate();
		for (int i = 0; i < count; i++)
		{
			if (i >= m_itemList.Count)
			{
				GameObject go = Object.Instantiate(template, transform);
				go.name = template.name + i;
				go.SetActive(true);
				m_itemList.Add(go);
			}
			if (setItem != null)
			{
				setItem(m_itemList[i], i);
			}
		}
		if (reposition)
		{
			UIGrid grid = GetComponent<UIGrid>();
			if (grid != null)
			{
				grid.repositionNow = true;
			}
		}
	}

	public void Clear()
	{
		while (m_itemList.Count > 0)
		{
			RemoveItem(m_itemList[m_itemList.Count - 1]);
		}
	}

	protected void RemoveItem(GameObject go)
	{
		m_itemList.Remove(go);
		if (m_releaseItem != null)
		{
			m_releaseItem(go);
		}
		// Detached at once, so the parent's child list no longer shows it before it is destroyed.
		go.transform.SetParent(null);
		Object.Destroy(go);
	}

	protected GameObject GetTemplate()
	{
		if (m_itemPrefab == null)
		{
			Transform item = transform.Find("Item");
			m_itemPrefab = (item != null) ? item.gameObject : new GameObject("Item");
			m_itemPrefab.transform.SetParent(transform, false);
		}
		m_itemPrefab.SetActive(false);
		return m_itemPrefab;
	}
}
