/*
 * Sets a wall sprite's sorting order and local depth from its wall type. Types 1, 2 and 3 take
 * maxZ, types 4, 6, 7, 8 and 9 take minZ, and any other type leaves the sprite unchanged.
 */
using UnityEngine;

public class Wall : CommonMapObject {

    /// <summary>
    /// Set Z-Order
    /// </summary>
    public void SetZOrder(int wallType, int minZ, int maxZ) {
        // This is an overload, not an override, so the inherited SetZOrder(int) still exists.
        // m_sprite is read here with no null check.
        Vector3 pos = m_sprite.transform.localPosition;
        switch (wallType) {
            // Local z separates the types that share minZ: 0.03 for 8, 0.02 for 7, 0.01 for 9, and
            // 0 for 4 and 6.
            case 8: {
		        m_sprite.sortingOrder = minZ;
                m_sprite.transform.localPosition = new Vector3(pos.x, pos.y, 0.03f);
                break;
            }
            case 7: {
                m_sprite.sortingOrder = minZ;
                m_sprite.transform.localPosition = new Vector3(pos.x, pos.y, 0.02f);
                break;
            }
            case 9: {
                m_sprite.sortingOrder = minZ;
                m_sprite.transform.localPosition = new Vector3(pos.x, pos.y, 0.01f);
                break;
            }
		    case 1:
		    case 3:{
		        m_sprite.sortingOrder = maxZ;
                m_sprite.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
                break;
		    }
            case 4:
            case 6: {
                m_sprite.sortingOrder = minZ;
                m_sprite.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
                break;
            }
		    case 2:
		    	// Type 2 shares maxZ with 1 and 3 but sits at local z -0.01 instead of 0.
		    	m_sprite.sortingOrder = maxZ;
                m_sprite.transform.localPosition = new Vector3(pos.x, pos.y, -0.01f);
                break;
    	}
	}
}
