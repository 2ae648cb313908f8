using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll view whose child "Grid" (a UIGrid) holds one copy of the item template per data index;
/// the screen draws each copy.
/// </summary>
public class LScrollView : MonoBehaviour
{
	public delegate void SET_ITEM(GameObject go, int index);

	/// <summary>The item template; when unset, the child named "Item" (kept hidden).</summary>
	public GameObject m_itemPrefab;

	protected List<GameObject> m_itemList = new List<GameObject>();

	/// <summary>The child "Grid" that holds the items.</summary>
	public Transform GRID
	{
		get
		{
			Transform grid = transform.Find("Grid");
			if (grid == null)
			{
				grid = new GameObject("Grid").transform;
				grid.SetParent(transform, false);
			}
			return grid;
		}
	}

	/// <summary>Replaces the items with count new ones, calls setItem for each in index order, and lays them out.</summary>
	public void Load(int count, SET_ITEM setItem)
	{
		foreach (GameObject old in m_itemList)
		{
			// Detached at once, so the grid's child list no longer shows it before it is destroyed.
			old.transform.SetParent(null);
			Object.Destroy(old);
		}
		m_itemList.Clear();
		if (m_itemPrefab == null)
		{
			Transform item = transform.Find("Item");
			m_itemPrefab = (item != null) ? item.gameObject : new GameObject("Item");
			m_itemPrefab.transform.SetParent(transform, false);
		}
		m_itemPrefab.SetActive(false);
		Transform grid = GRID;
		for (int i = 0; i < count; i++)
		{
			GameObject go = Object.Instantiate(m_itemPrefab, grid);
			go.name = m_itemPrefab.name + i;
			go.SetActive(true);
			m_itemList.Add(go);
			setItem(go, i);
		}
		UIGrid uiGrid = grid.GetComponent<UIGrid>();
		if (uiGrid != null)
		{
			uiGrid.repositionNow = true;
		}
	}
}
