using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI object that reaches its widgets and sub-panels by name. A name is looked up among all the
/// descendants (first match, depth first); a name with '/' is a path from this object. Found
/// objects are cached until ConnectWidgets is called again.
/// </summary>
public class BaseContainer : MonoBehaviour
{
	protected Dictionary<string, Transform> m_widgets = new Dictionary<string, Transform>();

	public virtual void SetEnable(bool isEnable)
	{
		gameObject.SetActive(isEnable);
	}

	/// <summary>Forgets the cached lookups, so the next GetWidget calls see the current children.</summary>
	public void ConnectWidgets()
	{
		m_widgets.Clear();
	}

	public Transform FindWidget(string name)
	{
		Transform result;
		if (m_widgets.TryGetValue(name, out result) && result != null && IsInside(result))
		{
			return result;
		}
		result = name.Contains("/") ? transform.Find(name) : FindChild(transform, name);
		if (result == null)
		{
			// Not in the hierarchy: the lookup gives the object of that name (a placeholder where
			// the scene would have held one), or a new child of that name.
			result = name.Length == 0 ? null : transform.Find(name);
			if (result == null)
			{
				GameObject go = new GameObject(name);
				go.transform.SetParent(transform, false);
				result = go.transform;
			}
		}
		m_widgets[name] = result;
		return result;
	}

	/// <summary>The widget of that name (its BaseAutoWidget, added when the object has none).</summary>
	public BaseAutoWidget GetWidget(string name)
	{
		Transform t = FindWidget(name);
		BaseAutoWidget widget = t.GetComponent<BaseAutoWidget>();
		if (widget == null)
		{
			widget = t.gameObject.AddComponent<BaseAutoWidget>();
		}
		return widget;
	}

	public T GetWidget<T>(string name) where T : Component
	{
		Transform t = FindWidget(name);
		return t.GetComponent<T>();
	}

	/// <summary>The sub-panel of that name: its own container, or a BaseAutoPanel when it has none.</summary>
	public BaseContainer GetPanel(string name)
	{
		Transform t = FindWidget(name);
		foreach (BaseContainer panel in t.GetComponentsInChildren<BaseContainer>(true))
		{
			if (panel.gameObject == t.gameObject)
			{
				return panel;
			}
		}
		return t.gameObject.AddComponent<BaseAutoPanel>();
	}

	protected bool IsInside(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent)
		{
			if (p == transform)
			{
				return true;
			}
		}
		return false;
	}

	protected static Transform FindChild(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform found = FindChild(parent.GetChild(i), name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
