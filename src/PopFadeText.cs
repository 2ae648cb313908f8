/*
 * Shows a floating text popup. The label moves to position plus an offset over the duration,
 * scales in during the first 15 percent and fades out during the second half.
 */
using UnityEngine;

public class PopFadeText : MonoBehaviour
{
    public UILabel m_text;
    public float m_durationTime;//动画时间 单位：s
    public Vector3 m_destPosOffset;

    public void StartPopFade(string text, Vector3 position, Color color)
    {
        m_text.text = text;
        m_text.color = color;

        var tweenPos = TweenPosition.Begin(this.gameObject, m_durationTime, position + m_destPosOffset);
        var tweenAlpha = TweenAlpha.Begin(this.gameObject, m_durationTime * 0.5f, 0);
        tweenAlpha.from = 1;
        tweenAlpha.delay = m_durationTime * 0.5f;
        var tweenScale = TweenScaleEx.Begin(gameObject, m_durationTime * 0.15f, new Vector3(1.75f, 1.75f, 1f), Vector3.one, 0.5f);
        tweenScale.from = Vector3.one;

        // The move ends no earlier than the fade, so the popup goes back to the pool only after
        // every animation is done.
        tweenPos.AddOnFinished(new EventDelegate(onAniDone));
    }

    protected void onAniDone()
    {
        ObjectPool.SharedInstance.DestroyGO(gameObject, "");
    }
}
