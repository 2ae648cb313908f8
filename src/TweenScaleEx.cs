using UnityEngine;

/// <summary>
/// Scales from "from" to "middle" over the first part of the tween (up to factor midPoint), then
/// from "middle" to "to".
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Scale Ex")]
public class TweenScaleEx : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 middle = Vector3.one;
	public Vector3 to = Vector3.one;
	public float midPoint = 0.5f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (factor < midPoint)
			transform.localScale = Vector3.Lerp(from, middle, (midPoint > 0f) ? factor / midPoint : 1f);
		else
			transform.localScale = Vector3.Lerp(middle, to, (midPoint < 1f) ? (factor - midPoint) / (1f - midPoint) : 1f);
	}

	static public TweenScaleEx Begin(GameObject go, float duration, Vector3 middle, Vector3 scale, float midPoint)
	{
		TweenScaleEx comp = UITweener.Begin<TweenScaleEx>(go, duration);
		comp.from = go.transform.localScale;
		comp.middle = middle;
		comp.to = scale;
		comp.midPoint = midPoint;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
