using UnityEngine;

/// <summary>
/// Moves the local position along a Bezier curve from the start to "to": quadratic through one
/// control point, or cubic through two.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Bezier")]
public class TweenBezier : UITweener
{
	public Vector3 from;
	public Vector3 control1;
	public Vector3 control2;
	public Vector3 to;
	public bool cubic;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float t = factor;
		float u = 1f - t;
		if (cubic)
			transform.localPosition = u * u * u * from + 3f * u * u * t * control1 + 3f * u * t * t * control2 + t * t * t * to;
		else
			transform.localPosition = u * u * from + 2f * u * t * control1 + t * t * to;
	}

	static public TweenBezier Begin(GameObject go, float duration, Vector3 pos, Vector3 control)
	{
		return Setup(go, duration, pos, control, control, false);
	}

	static public TweenBezier Begin(GameObject go, float duration, Vector3 pos, Vector3 control1, Vector3 control2)
	{
		return Setup(go, duration, pos, control1, control2, true);
	}

	static TweenBezier Setup(GameObject go, float duration, Vector3 pos, Vector3 control1, Vector3 control2, bool cubic)
	{
		TweenBezier comp = UITweener.Begin<TweenBezier>(go, duration);
		comp.from = go.transform.localPosition;
		comp.control1 = control1;
		comp.control2 = control2;
		comp.to = pos;
		comp.cubic = cubic;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
