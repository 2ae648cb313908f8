using UnityEngine;

/// <summary>Moves the value of the UIProgressBar on the object from "from" to "to".</summary>
[AddComponentMenu("NGUI/Tween/Tween Progress Bar")]
public class TweenProgressBar : UITweener
{
	public float from;
	public float to;

	UIProgressBar mBar;

	public UIProgressBar cachedBar
	{
		get
		{
			if (mBar == null)
				mBar = GetComponent<UIProgressBar>();
			return mBar;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (cachedBar != null)
			cachedBar.value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Starts from the bar's current value.</summary>
	static public TweenProgressBar Begin(GameObject go, float duration, float value)
	{
		TweenProgressBar comp = UITweener.Begin<TweenProgressBar>(go, duration);
		comp.from = (comp.cachedBar != null) ? comp.cachedBar.value : 0f;
		comp.to = value;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
