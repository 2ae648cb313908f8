/*
 * An NGUI tweener that shakes an object's rotation. Each update sets random Euler angles within
 * ±amount, scaled by the remaining fraction of the tween, so the shake dies away. When the tween
 * finishes, the saved starting rotation is restored.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Shake Rotate")]
public class TweenShakeRotate : UITweener
{
    public Vector3 amount;
    public Space space;

    [HideInInspector]
    public Vector3 savedRoate;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (isFinished)
        {
            if (space == Space.Self)
            {
                transform.localEulerAngles = savedRoate;
            }
            else
            {
                transform.eulerAngles = savedRoate;
            }
        }
        else
        {
            // Inverting the factor makes the shake strongest at the start; at factor 0.75 the
            // angles stay within a quarter of amount.
            factor = 1 - factor;
            if (space == Space.Self)
            {
                transform.localEulerAngles = new Vector3(Random.Range(-amount.x, amount.x) * factor,
                    Random.Range(-amount.y, amount.y) * factor, Random.Range(-amount.z, amount.z) * factor);
            }
            else
            {
                transform.eulerAngles = new Vector3(Random.Range(-amount.x, amount.x) * factor,
                    Random.Range(-amount.y, amount.y) * factor, Random.Range(-amount.z, amount.z) * factor);
            }
        }
    }

    static public TweenShakeRotate Begin(GameObject go, float duration, Vector3 amount, Space space)
    {
        TweenShakeRotate comp = UITweener.Begin<TweenShakeRotate>(go, duration);
        comp.amount = amount;
        // The rotation is saved in the chosen space, so the finish step restores the matching
        // property.
        comp.savedRoate = (space == Space.Self) ? go.transform.localEulerAngles : go.transform.eulerAngles;
        comp.space = space;

        // A zero or negative duration goes straight to the finished state, restoring the saved
        // rotation at once.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
