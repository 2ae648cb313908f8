using UnityEngine;

/// <summary>
/// Shakes the position around the one captured by Begin, with an amplitude that shrinks linearly
/// to zero; the finished sample puts the position back.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Shake Position")]
public class TweenShakePosition : UITweener
{
	public Vector3 amount;
	public Space space;

	[HideInInspector]
	public Vector3 savedPosition;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 position = savedPosition;
		if (!isFinished)
		{
			factor = 1 - factor;
			position += new Vector3(Random.Range(-amount.x, amount.x) * factor,
				Random.Range(-amount.y, amount.y) * factor, Random.Range(-amount.z, amount.z) * factor);
		}
		if (space == Space.Self)
			transform.localPosition = position;
		else
			transform.position = position;
	}

	static public TweenShakePosition Begin(GameObject go, float duration, Vector3 amount, Space space)
	{
		TweenShakePosition comp = UITweener.Begin<TweenShakePosition>(go, duration);
		comp.amount = amount;
		comp.space = space;
		comp.savedPosition = (space == Space.Self) ? go.transform.localPosition : go.transform.position;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
