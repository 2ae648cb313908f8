/*
 * Base class for map visuals drawn by a single SpriteRenderer. Image, offset, scale and sorting
 * order all go to m_sprite, and each setter skips its sprite work when m_sprite is null.
 */
using UnityEngine;

public class CommonMapObject : MonoBehaviour {
    /// <summary>
    /// 精灵动画器 (Properties)
    /// </summary>
    public SpriteRenderer m_sprite;
    public string m_imageName = "";

    /// <summary>
    /// 提供外部接口 (Public Method)
    /// </summary>
    /// <returns></returns>
    public void SetImage(string imageName) {
        // The last requested name is cached so repeating it skips the lookup. The name is stored
        // even when m_sprite is null, so a later call with the same name will not load the image.
        if (m_imageName == imageName) {
            return;
        }

		if (m_sprite != null) {
            m_sprite.sprite = ImageList.Instance.GetImage(imageName, "");
		}

		m_imageName = imageName;
	}

    public void SetOffset(int offsetX, int offsetY) {
        if (m_sprite != null) {
			// Offset and scale change the sprite's own transform, not this object's, so the
			// object's own position is left as it is.
			m_sprite.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		}
	}

    /// <summary>
    /// Set Z-Order
    /// </summary>
    /// <param name="z"></param>
    public virtual void SetZOrder(int z) {
        if (m_sprite != null) {
			m_sprite.sortingOrder = z;
		}
    }

    public void SetScale(float scale) {
        if (m_sprite != null) {
			m_sprite.transform.localScale = new Vector3 (scale, scale, 1);
		}
	}

    public void SetScale(Vector3 scale) {
        if (m_sprite != null) {
			m_sprite.transform.localScale = scale;
		}
	}
}
