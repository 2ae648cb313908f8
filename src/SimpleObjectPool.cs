using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of instances of one prefab (Prefabs/&lt;name&gt;) under one parent. Get takes an
/// inactive instance, building growCount more when none is left; Release hides it again.
/// </summary>
public class SimpleObjectPool : MonoBehaviour
{
	protected Transform m_parent;

	protected string m_prefabName;

	protected int m_growCount;

	protected GameObject m_prefab;

	protected Stack<GameObject> m_free = new Stack<GameObject>();

	public void Init(Transform parent, string prefabName, int growCount)
	{
		m_parent = parent;
		m_prefabName = prefabName;
		m_growCount = growCount;
		m_prefab = ResourceCache.Load<GameObject>("Prefabs/" + prefabName, true);
	}

	/// <summary>Builds count inactive instances; a layer of -1 keeps the prefab's layer.</summary>
	public void CreateSome(int count, int layer)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject go = (m_prefab != null) ? Object.Instantiate(m_prefab, m_parent) : new GameObject(m_prefabName);
			go.transform.SetParent(m_parent, false);
			go.name = m_prefabName;
			if (layer >= 0)
			{
				go.layer = layer;
			}
			go.SetActive(false);
			m_free.Push(go);
		}
	}

	public GameObject Get()
	{
		if (m_free.Count == 0)
		{
			CreateSome(Mathf.Max(1, m_growCount), -1);
		}
		GameObject go = m_free.Pop();
		go.SetActive(true);
		return go;
	}

	public void Release(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		go.SetActive(false);
		go.transform.SetParent(m_parent, false);
		m_free.Push(go);
	}
}
