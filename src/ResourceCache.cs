using System.Collections.Generic;
using UnityEngine;

/// <summary>Loads assets from Resources; with keep, the asset stays cached for later loads of the same path.</summary>
public static class ResourceCache
{
	private static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

	public static T Load<T>(string path, bool keep = false) where T : Object
	{
		string key = typeof(T).Name + ":" + path;
		Object cached;
		if (s_cache.TryGetValue(key, out cached) && cached != null)
		{
			return cached as T;
		}
		T asset = Resources.Load<T>(path);
		if (keep && asset != null)
		{
			s_cache[key] = asset;
		}
		return asset;
	}
}
