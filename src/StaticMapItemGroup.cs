/*
 * A static item drawn by many sprites and animators. At Start it sets every Animator in its
 * hierarchy to AlwaysAnimate. SetZOrder shifts each SpriteRenderer's original sortingOrder by z,
 * collecting the renderers on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticMapItemGroup : StaticMapItem {
	protected int m_savedOrder;
	protected bool m_init;
	private Dictionary<SpriteRenderer, int> m_renderers = new Dictionary<SpriteRenderer, int>();

    private void Start()
    {
        CloseAllAnimatorCulling();
    }

    private void CloseAllAnimatorCulling()
    {
        Stack<Transform> tStack = new Stack<Transform>();
        tStack.Push(transform);
        while (tStack.Count > 0)
        {
            Transform tmp = tStack.Pop();
            Animator animator = tmp.GetComponent<Animator>();
            if (animator != null)
            {
                // AlwaysAnimate keeps the animator updating while off-screen.
                animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
            for (int i = 0; i < tmp.childCount; ++i)
            {
                tStack.Push(tmp.GetChild(i));
            }
        }
    }

	/// <summary>
	/// This replaces StaticMapItem.SetZOrder without calling it, so the VO's m_zOrder is not added.
	/// An equal z is skipped, and because m_savedOrder starts at 0, a first call with 0 does
	/// nothing.
	/// </summary>
	public override void SetZOrder(int z) {
		if (m_savedOrder == z) {
			return;
		}
        
		if (!m_init){
			Init();
		}
		
		foreach (var sr in m_renderers){
			sr.Key.sortingOrder = sr.Value + z ;
		}
		
		m_savedOrder = z;
	}

	protected void Init() {
		m_init = true;
        
		Stack<Transform> searchStack = new Stack<Transform>();
		searchStack.Push(transform);
		Transform tmp ;
		SpriteRenderer sr;
		while (searchStack.Count > 0) {
			tmp = searchStack.Pop();
			sr = tmp.GetComponent<SpriteRenderer>();
			if (sr != null) {
				m_renderers[sr] = sr.sortingOrder;
			}

			for (int i = 0 ; i < tmp.childCount; ++i) {
				searchStack.Push(tmp.GetChild(i));
			}
		}
	}

    public void RefreshZOrder() {
        // Forces a rewrite at the current order. Example: saved 5 becomes 6, so SetZOrder(5)
        // passes the equality check and sets every renderer again.
        int lastOrder = m_savedOrder;
        m_savedOrder = lastOrder + 1;
        SetZOrder(lastOrder);
    }
}
