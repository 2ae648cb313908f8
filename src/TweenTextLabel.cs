/*
 * An NGUI tweener that swaps a label's text with a typewriter effect. The old text is erased from
 * the end, then the new text is typed in, and both phases share the duration in proportion to
 * their lengths. The text property caches the value and writes to the UILabel only when it
 * changes.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween TextLabel")]
public class TweenTextLabel : UITweener
{
    public string from = "";
    public string to = "";

    private string mText = "";

    UILabel mLabel;

    public string text
    {
        get
        {
            return mText;
        }
        set
        {
            if (mText != value)
            {
                mText = value;
                if (mLabel != null)
                    mLabel.text = mText;
            }
        }
    }

    int textCount
    {
        get
        {
            return from.Length + to.Length;
        }
    }

    private void Awake()
    {
        mLabel = GetComponent<UILabel>();
        mText = mLabel.text;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (isFinished)
        {
            text = to;
            return;
        }

        // Example: from "abc" and to "hello" give 8 steps. At factor 0.25 that is 2, leaving "a";
        // at 0.5 it is 4, showing "h".
        int lettersToShow = Mathf.RoundToInt(Mathf.Lerp(0f, textCount, factor));

        if (lettersToShow <= from.Length)
        {
            text = from.Substring(0, from.Length - lettersToShow);
        }
        else
        {
            text = to.Substring(0, lettersToShow - from.Length);
        }
    }

    static public TweenTextLabel Begin(GameObject go, float duration, string newText)
    {
        TweenTextLabel comp = UITweener.Begin<TweenTextLabel>(go, duration);
        // The starting string is the label text cached in Awake or left by an earlier run.
        comp.from = comp.text;
        comp.to = newText;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
