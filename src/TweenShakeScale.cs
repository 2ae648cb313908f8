/*
 * An NGUI tweener that sets random scales within ±amount, shrinking with the remaining fraction of
 * the tween. When the tween finishes, it restores the scale saved by Begin.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Shake Scale")]
public class TweenShakeScale : UITweener
{
    public Vector3 amount;
    public Space space;

    [HideInInspector]
    public Vector3 savedScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (isFinished)
            transform.localScale = savedScale;
        else
        {
            // Example: amount (1,1,1) at factor 0.5 gives each axis a random value between -0.5
            // and 0.5.
            factor = 1 - factor;
            transform.localScale = new Vector3(Random.Range(-amount.x, amount.x) * factor,
                    Random.Range(-amount.y, amount.y) * factor, Random.Range(-amount.z, amount.z) * factor);
        }
    }

    static public TweenShakeScale Begin(GameObject go, float duration, Vector3 amount)
    {
        TweenShakeScale comp = UITweener.Begin<TweenShakeScale>(go, duration);
        comp.amount = amount;
        comp.savedScale = go.transform.localScale;

        // A non-positive duration finishes at once and restores the saved scale.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
