using UnityEngine;

/// <summary>
/// Moves the local position from "from" to "middle" over the first part of the tween (up to
/// factor midPoint), then from "middle" to "to".
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Position Ex")]
public class TweenPositionEx : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 middle = Vector3.zero;
	public Vector3 to = Vector3.zero;
	public float midPoint = 0.5f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (factor < midPoint)
			transform.localPosition = Vector3.Lerp(from, middle, (midPoint > 0f) ? factor / midPoint : 1f);
		else
			transform.localPosition = Vector3.Lerp(middle, to, (midPoint < 1f) ? (factor - midPoint) / (1f - midPoint) : 1f);
	}

	static public TweenPositionEx Begin(GameObject go, float duration, Vector3 middle, Vector3 pos, float midPoint)
	{
		TweenPositionEx comp = UITweener.Begin<TweenPositionEx>(go, duration);
		comp.from = go.transform.localPosition;
		comp.middle = middle;
		comp.to = pos;
		comp.midPoint = midPoint;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
