/*
 * Gives a moveable item made of several sprites one shared Z order. The first real SetZOrder
 * collects every SpriteRenderer in the hierarchy with its original sortingOrder. Every call then
 * sets each renderer to that original plus z.
 */
using UnityEngine;
using System.Collections ;
using System.Collections.Generic ;

public class MutiSpriteItem : MoveableItem {
    
    private Dictionary<SpriteRenderer, int> m_renderers = new Dictionary<SpriteRenderer, int>();

    protected int m_savedOrder;
	protected bool m_init;

	public override void SetZOrder(int z) {
        // m_savedOrder starts at 0, so a call with z 0 before any other changes nothing and
        // collects no renderers.
        if (m_savedOrder == z) {
            return;
        }

		if (!m_init){
			Init();
		}

		foreach (var sr in m_renderers){
			sr.Key.sortingOrder = sr.Value + z;
		}
		
		m_savedOrder = z;
	}

    /// <summary>
    /// This Init hides MoveableItem.Init instead of overriding it, so Awake still runs the base
    /// setup and this one runs only from SetZOrder. It walks depth-first with a stack, this object
    /// included, and the orders are read only once.
    /// </summary>
    protected void Init() {
        m_init = true;

        Stack<Transform> searchStack = new Stack<Transform>();
        searchStack.Push(transform);
        Transform tmp;
        SpriteRenderer sr;
        while (searchStack.Count > 0) {
            tmp = searchStack.Pop();
            sr = tmp.GetComponent<SpriteRenderer>();
            if (sr != null) {
                m_renderers[sr] = sr.sortingOrder;
            }

            for (int i = 0; i < tmp.childCount; ++i) {
                searchStack.Push(tmp.GetChild(i));
            }
        }
    }
}
