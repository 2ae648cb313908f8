using UnityEngine;

public class Tile : CommonMapObject {
	
	// --- Interface ---

    /// <summary>
    /// Set Z-Order
    /// </summary>
    /// <param name="z"></param>
    public override void SetZOrder(int z) {
        // A null sprite is ignored. An unchanged order is not reassigned.
        if (m_sprite != null && m_sprite.sortingOrder != z) {
			m_sprite.sortingOrder = z ;
		}
    }
}
