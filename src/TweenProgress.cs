using UnityEngine;

/// <summary>Moves the value of the UISlider on the object from "from" to "to".</summary>
[AddComponentMenu("NGUI/Tween/Tween Progress")]
public class TweenProgress : UITweener
{
	public float from;
	public float to;

	UISlider mSlider;

	public UISlider cachedSlider
	{
		get
		{
			if (mSlider == null)
				mSlider = GetComponent<UISlider>();
			return mSlider;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (cachedSlider != null)
			cachedSlider.value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Starts from the slider's current value.</summary>
	static public TweenProgress Begin(GameObject go, float duration, float value)
	{
		TweenProgress comp = UITweener.Begin<TweenProgress>(go, duration);
		comp.from = (comp.cachedSlider != null) ? comp.cachedSlider.value : 0f;
		comp.to = value;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
