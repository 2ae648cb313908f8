/*
 * Handles a capture on a map item. In MODE3 it returns at once. In MODE2 it first sends "02-05".
 * Otherwise, or after that, it broadcasts "01-19" with a WaittingArea at the item's grid cell and
 * this object's name.
 */
using UnityEngine;

public class CapturedItem : MonoBehaviour {
    /// <summary>
    /// 外部事件调用 (Event)
    /// </summary>
    public void onCapture() {
        HospitalProxy hospitalProxy = GameFacade.Instance.RetrieveProxy("proxy_hospital") as HospitalProxy;

        // 没有每日关卡不执行
        if (hospitalProxy.MAP_MODE == HospitalProxy.GLOB_MODE.MODE3) {
            return;
        }

        if (hospitalProxy.MAP_MODE == HospitalProxy.GLOB_MODE.MODE2) {
            GameFacade.Instance.SendNotification("02-05");
        }

        StaticMapItem item = gameObject.GetComponent<StaticMapItem>();

        // 药输液袋
        if (item == null) {
            // Falls back to the parent's StaticMapItem. One of the two must have one, since its VO
            // is read next.
            item = transform.parent.gameObject.GetComponent<StaticMapItem>();
        }

        StaticItemPopEmoji str = gameObject.GetComponent<StaticItemPopEmoji>();
        
        WaittingArea WA = new WaittingArea(item.STATIC_ITEM_VO.m_x, item.STATIC_ITEM_VO.m_y, 0f);
        if (WA != null && str != null)
        {
            // When a StaticItemPopEmoji is present, its pop node's local position becomes the
            // area's offset. Otherwise the offsets keep whatever the constructor set.
            WA._offsetX = str.m_popNode.localPosition.x;
            WA._offsetY = str.m_popNode.localPosition.y;
        }

        GameFacade.Instance.SendNotification("01-19", WA, gameObject.name);
    }
}
