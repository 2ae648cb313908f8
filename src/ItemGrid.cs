using System.Collections.Generic;
using UnityEngine;

/// <summary>A list of sections, one prefab each, laid out in order by the UITable on this object.</summary>
public class ItemGrid : MonoBehaviour
{
	protected List<GameObject> m_items = new List<GameObject>();

	/// <summary>Replaces the sections with one instance of each prefab path, in list order.</summary>
	public void Load(List<string> prefabPaths)
	{
		foreach (GameObject old in m_items)
		{
			old.transform.SetParent(null);
			Object.Destroy(old);
		}
		m_items.Clear();
		for (int i = 0; i < prefabPaths.Count; i++)
		{
			GameObject prefab = ResourceCache.Load<GameObject>(prefabPaths[i]);
			GameObject go = (prefab != null) ? Object.Instantiate(prefab, transform) : new GameObject();
			go.transform.SetParent(transform, false);
			go.name = prefabPaths[i].Substring(prefabPaths[i].LastIndexOf('/') + 1) + "(Clone)";
			m_items.Add(go);
		}
		Reset();
	}

	/// <summary>Lays the sections out again, after their sizes changed.</summary>
	public void Reset()
	{
		UITable table = GetComponent<UITable>();
		if (table != null)
		{
			table.Reposition();
		}
	}
}
