/*
 * Restarts the alpha and scale tweens from their starting values, so the tap effect replays from
 * the beginning.
 */
using UnityEngine;

public class TapScreenEffect : MonoBehaviour
{
    public TweenAlpha m_tweenAlpha;
    public TweenScale m_tweenScale;
    
    public void Reset()
    {
        m_tweenAlpha.ResetToBeginning();
        m_tweenScale.ResetToBeginning();
        m_tweenAlpha.PlayForward();
        m_tweenScale.PlayForward();
    }
}
