/*
 * A collectible that arcs to a landing point when dropped, then reports its type and itself
 * through COLLECT_CALLBACK, on click or automatically after m_autoCollectTime seconds. DestroySelf
 * returns it to the shared pool.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DropItem : MonoBehaviour
{
	public int m_type;
	public float m_realVal;
	public string m_strVal;
	public float m_autoCollectTime;
	public SpriteRenderer m_sprite;
	public string m_spriteName;
	public AnimationCurve m_tweenCurve;

	protected bool m_droped;

	public Action<int, DropItem> COLLECT_CALLBACK { get; set; }

	protected float m_timer;

    private void Update()
    {
        // Clearing m_droped before onClick makes the timed collection fire once; a new StartDrop
        // resets the timer.
        if (m_droped)
        {
            m_timer += Time.deltaTime;
            if (m_timer >= m_autoCollectTime)
            {
				m_droped = false;
                this.onClick();
            }
        }
    }

	/// <summary>
	/// Tweens over 0.5 s from the current local position to position plus destOffset, with the
	/// control point at the midpoint raised 700 on y, so the item arcs upward.
	/// </summary>
	public virtual void StartDrop(Vector3 destOffset)
	{
		m_droped = true;
		m_timer = 0;

		Vector3 startPos = this.transform.localPosition;
		Vector3 destPos = startPos + destOffset;

        Vector3 tweenCenter;
		tweenCenter.x = (startPos.x + destPos.x) * 0.5f;
        tweenCenter.y = (startPos.y + destPos.y) * 0.5f + 700;
        tweenCenter.z = 0;

		TweenBezier tween = TweenBezier.Begin(this.gameObject, 0.5f, destPos, tweenCenter);
		tween.animationCurve = m_tweenCurve;
	}

	public void SetSprite(Sprite sprite, string spriteName)
	{
		m_sprite.sprite = sprite;
		m_spriteName = spriteName;
    }

    public void onClick()
    {
		AudioMgr.SharedInstance.ReplaySound(ResourceCache.Load<AudioClip>("Sounds/cardover5"), 0.35f);

        COLLECT_CALLBACK(m_type, this);
    }

    public void DestroySelf()
	{
		ObjectPool.SharedInstance.DestroyGO(this.gameObject);
    }
}
