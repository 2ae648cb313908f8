using System.Collections.Generic;
using UnityEngine;

/// <summary>The game's loose sprites by name (Resources/Images/&lt;name&gt;), loaded once each.</summary>
public class ImageList
{
	private static ImageList s_instance;

	private Dictionary<string, Sprite> m_images = new Dictionary<string, Sprite>();

	public static ImageList Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ImageList();
			}
			return s_instance;
		}
	}

	/// <summary>The named sprite; when there is none, the sprite named by fallback (if any).</summary>
	public Sprite GetImage(string name, string fallback = "")
	{
		Sprite sprite = null;
		if (!string.IsNullOrEmpty(name))
		{
			if (!m_images.TryGetValue(name, out sprite) || sprite == null)
			{
				sprite = Resources.Load<Sprite>("Images/" + name);
				if (sprite != null)
				{
					m_images[name] = sprite;
				}
			}
		}
		if (sprite == null && !string.IsNullOrEmpty(fallback) && fallback != name)
		{
			sprite = GetImage(fallback);
		}
		return sprite;
	}
}
