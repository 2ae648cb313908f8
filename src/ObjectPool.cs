using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Reuses objects: GameObjects by prefab path (CreateGO / DestroyGO) and plain objects by type
/// (CreateObject / DestroyObject). A returned GameObject is deactivated and kept for the next
/// CreateGO of its path.
/// </summary>
public class ObjectPool
{
	private static ObjectPool s_instance;

	private Dictionary<string, Stack<GameObject>> m_goPools = new Dictionary<string, Stack<GameObject>>();

	private Dictionary<GameObject, string> m_goPaths = new Dictionary<GameObject, string>();

	private Dictionary<Type, Stack<object>> m_objectPools = new Dictionary<Type, Stack<object>>();

	public static ObjectPool SharedInstance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ObjectPool();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// An active instance of the prefab at path, on the named layer, under parent (if any); with
	/// resetTransform its local position, rotation and scale are reset.
	/// </summary>
	public GameObject CreateGO(string path, string layer, Transform parent = null, bool resetTransform = false)
	{
		GameObject go = null;
		Stack<GameObject> pool;
		if (m_goPools.TryGetValue(path, out pool))
		{
			while (pool.Count > 0 && go == null)
			{
				go = pool.Pop();
			}
		}
		if (go == null)
		{
			GameObject prefab = ResourceCache.Load<GameObject>(path, true);
			go = (prefab != null) ? Object.Instantiate(prefab) : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			m_goPaths[go] = path;
		}
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		if (resetTransform)
		{
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		if (!string.IsNullOrEmpty(layer))
		{
			int layerIndex = LayerMask.NameToLayer(layer);
			if (layerIndex >= 0)
			{
				go.layer = layerIndex;
			}
		}
		go.SetActive(true);
		return go;
	}

	/// <summary>Deactivates the object and keeps it for reuse; an object not made here is destroyed.</summary>
	public void DestroyGO(GameObject go, string layer = "")
	{
		if (go == null)
		{
			return;
		}
		string path;
		if (!m_goPaths.TryGetValue(go, out path))
		{
			Object.Destroy(go);
			return;
		}
		go.SetActive(false);
		Stack<GameObject> pool;
		if (!m_goPools.TryGetValue(path, out pool))
		{
			pool = new Stack<GameObject>();
			m_goPools[path] = pool;
		}
		if (!pool.Contains(go))
		{
			pool.Push(go);
		}
	}

	public object CreateObject(Type type)
	{
		Stack<object> pool;
		if (m_objectPools.TryGetValue(type, out pool) && pool.Count > 0)
		{
			return pool.Pop();
		}
		return Activator.CreateInstance(type);
	}

	public void DestroyObject(object obj)
	{
		if (obj == null)
		{
			return;
		}
		Stack<object> pool;
		if (!m_objectPools.TryGetValue(obj.GetType(), out pool))
		{
			pool = new Stack<object>();
			m_objectPools[obj.GetType()] = pool;
		}
		pool.Push(obj);
	}
}
