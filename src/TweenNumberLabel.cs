using UnityEngine;

/// <summary>
/// Counts the label's number from "from" to "to". The text is formater with {0} replaced by the
/// number, which is written with str_format (a .NET number format; empty for plain digits).
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Number Label")]
public class TweenNumberLabel : UITweener
{
	public int from;
	public int to;
	public string formater = "{0}";
	public string str_format = "";

	UILabel mLabel;

	public int value { get; protected set; }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = isFinished ? to : Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
		if (mLabel == null)
			mLabel = GetComponent<UILabel>();
		if (mLabel != null)
			mLabel.text = string.Format(formater, value.ToString(str_format));
	}

	/// <summary>Starts from the number this tween last showed (0 the first time).</summary>
	static public TweenNumberLabel Begin(GameObject go, float duration, int number)
	{
		TweenNumberLabel comp = UITweener.Begin<TweenNumberLabel>(go, duration);
		comp.from = comp.value;
		comp.to = number;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
