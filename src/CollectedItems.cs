/*
 * Spawns pooled flying pickups that arc from a source point to a destination, and cleans them up
 * as they land. CollectTo picks a prefab and a piece count from the item type. It gives each piece
 * its sprite, a Bezier path with randomized control points, a spin and a late fade, then bursts
 * particles at the source. Update destroys pieces whose path tween has disabled itself, and
 * returns this container to the pool once none remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectedItems : MonoBehaviour
{
    /// <summary>
    /// The square root of the amount is divided by this when counting pieces, so a bigger ratio
    /// gives fewer pieces.
    /// </summary>
    public float m_countRatio = 2.5f;
    /// <summary>
    /// Radius of the random offset for the first Bezier control point; the second control point
    /// uses 30 percent of it.
    /// </summary>
    public float m_rangeRatio = 20f;
    public AnimationCurve m_tweenCurve;
    /// <summary>
    /// Parallel lists: entry i of each belongs to the same flying piece.
    /// </summary>
    public List<TweenBezier> m_tweenList = new List<TweenBezier>();
    public List<GameObject> m_itemList = new List<GameObject>();
    public ParticleSystem m_emitter;
    
    void Update()
    {
        for(int i=0; i<m_itemList.Count; ++i)
        {
            var tween = m_tweenList[i];
            // A finished tween disables itself, which marks its piece as arrived.
            if (!tween.enabled)
            {
                m_tweenList.Remove(tween);
                var obj = m_itemList[i];
                ObjectPool.SharedInstance.DestroyGO(obj, "");
                m_itemList.Remove(obj);
            }
        }

        // With no pieces left the container itself goes back to the pool, including on a frame
        // before any CollectTo call.
        if (m_itemList.Count <= 0)
        {
            ObjectPool.SharedInstance.DestroyGO(gameObject, "");
        }
    }
    
    public void CollectTo(int itemType, float itemCount, string spriteName, Vector3 srcPos, Vector3 destPos)
    {
        string prefab = null;
        // Any other item type leaves itemNumber at 0 and prefab null.
        int itemNumber = 0;
        if (itemType == 0)
        {
            prefab = "Prefabs/Effect/flyingCoin";
            // Example: 100 coins with ratio 2.5 give 3 + 10 / 2.5 = 7 pieces; one coin gives
            // round(3.4) = 3.
            itemNumber = Mathf.RoundToInt(3 + Mathf.Sqrt(itemCount) / m_countRatio);
        }
        else if (itemType == 1)
        {
            prefab = "Prefabs/Effect/flyingRP";
            // The base here is 1, so 100 units give round(1 + 4) = 5 pieces.
            itemNumber = Mathf.RoundToInt(1 + Mathf.Sqrt(itemCount) / m_countRatio);
        }
        else if (itemType == 2)
        {
            prefab = "Prefabs/Effect/flyingStoryNode";
            itemNumber = 1;
        }
        else if (itemType == 3)
        {
            prefab = "Prefabs/Effect/flyingPatientGift";
            itemNumber = 1;
        }

        ScriptTool.Times(itemNumber, (i) => {
            // 创建飞行道具对象
            var item = ObjectPool.SharedInstance.CreateGO(prefab, "GameUI", null, true);
            // Pieces are parented under this container, so srcPos and destPos are read in its
            // local space.
            item.transform.parent = transform;            
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localPosition = srcPos;
            // 飞行道具图片
            if (!string.IsNullOrEmpty(spriteName))
            {
                if (itemType == 2)
                {
                    item.GetComponent<UI2DSprite>().sprite2D = ImageList.Instance.GetImage(spriteName, "");
                }
                else if (itemType == 3)
                {
                    item.GetComponent<UISprite>().spriteName = spriteName;
                    item.GetComponent<UISprite>().MakePixelPerfect();
                    // Gift icons are doubled in size after pixel-perfect sizing.
                    item.transform.localScale = new Vector3(2f, 2f, 2f);
                }
                else
                {
                    var icon = item.GetComponent<UISprite>();
                    icon.spriteName = spriteName;
                    icon.MakePixelPerfect();
                }
            }
            // 飞行
            var rangeOffset1 = UnityEngine.Random.insideUnitCircle * m_rangeRatio;
            var rangeOffset2 = UnityEngine.Random.insideUnitCircle * m_rangeRatio * 0.3f;
            var count = UnityEngine.Random.Range(1.9f, 1.2f);
            // Each piece starts 10 ms after the previous one, so they leave one after another.
            var delayTime = i * 0.01f;
            var tween = TweenBezier.Begin(item, count, destPos,
                new Vector3(srcPos.x + rangeOffset1.x, srcPos.y + rangeOffset1.y, 0),
                new Vector3(destPos.x + rangeOffset2.x, destPos.y + rangeOffset2.y, 0));
            tween.animationCurve = m_tweenCurve;
            tween.delay = delayTime;
            var rotation = TweenRotation.Begin(item, count, Quaternion.Euler(0, 0, UnityEngine.Random.Range(-180, 180)));
            rotation.delay = delayTime;
            // 渐隐
            item.GetComponent<UIWidget>().alpha = 1;
            var tweenAlpha = TweenAlpha.Begin(item, 0.75f, 0);
            // The fade begins 0.75 s before the flight ends, so the piece is fully transparent as
            // it reaches destPos.
            tweenAlpha.delay = delayTime + count - 0.75f;

            m_tweenList.Add(tween);
            m_itemList.Add(item);
        });

        m_emitter.transform.localPosition = srcPos;
        // Three particles per flying piece.
        m_emitter.Emit(itemNumber * 3);
    }

}
