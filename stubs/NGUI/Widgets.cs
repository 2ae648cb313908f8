// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UI2DSprite, UITexture), atlases, fonts, panels, roots and cameras.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the drawn NGUI elements: keeps colour, size and depth (nothing is drawn).</summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	protected Material mMaterial;

	public virtual Color color { get { return mColor; } set { mColor = value; } }

	public virtual float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }
	public virtual Texture mainTexture { get { return mMaterial != null ? mMaterial.mainTexture : null; } set { } }

	/// <summary>Sizes the widget to its content; plain widgets have none.</summary>
	public virtual void MakePixelPerfect() { }

	/// <summary>The stand-in has no anchors, so there is nothing to update.</summary>
	public void UpdateAnchors() { }
	public void ResetAndUpdateAnchors() { }
}

/// <summary>Base of the sprite-like widgets.</summary>
public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

	public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : base.mainTexture; } set { } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public override Texture mainTexture { get { return mTexture != null ? mTexture : base.mainTexture; } set { mTexture = value; } }
	/// <summary>A placeholder texture widget holds the blank material its prefab would give it.</summary>
	public override Material material { get { return mMaterial != null ? mMaterial : (mMaterial = new Material((Shader)null)); } set { mMaterial = value; } }

	/// <summary>Sizes the widget to its texture, as NGUI does.</summary>
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex == null) return;
		width = tex.width;
		height = tex.height;
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] UIFont mFont;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] bool mApplyGradient;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
}

/// <summary>A sprite atlas (no art in the stand-in).</summary>
public class UIAtlas : MonoBehaviour
{
}

/// <summary>An NGUI font; only its dynamic font is kept.</summary>
public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;

	public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
}

/// <summary>Root of an NGUI hierarchy; the active roots receive Broadcast messages.</summary>
public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
			if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	public static void Broadcast(string funcName, object param)
	{
		if (param == null) { Broadcast(funcName); return; }
		foreach (UIRoot root in list.ToArray())
			if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>NGUI's event camera; the stand-in only keeps whether it is enabled.</summary>
public class UICamera : MonoBehaviour
{
}
