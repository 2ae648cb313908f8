/*
 * Pooled emoji bubble over a patient; a shared counter offsets its order so overlapping notations
 * stack.
 */
using UnityEngine;

public class PatientNotation : StaticMapItemGroup
{
    public Animator m_animator;
    public SpriteRenderer m_emojSprite;

    protected static int m_baseOrder = 0;

    public void PlayLoop()
    {
        m_animator.Play("ShowLoop");
    }

    public void PlayOnce()
    {
        m_animator.Play("ShowOnce");
    }
    public void SetEmoj(string name)
    {
        m_emojSprite.sprite = ImageList.Instance.GetImage(name, "");
    }
    /// <summary>
    /// The counter rises by 2 and wraps to 0 above 20: a base of 20 gives z + 21 and then resets.
    /// </summary>
    public override void SetZOrder(int z)
    {
        base.SetZOrder(m_baseOrder + z + 1);
        m_baseOrder += 2;
        if (m_baseOrder > 20)
        {
            m_baseOrder = 0;
        }
    }
}
