using UnityEngine;

/// <summary>
/// A map piece that has no GameObject of its own: Init takes one from its pool, places it and
/// draws it; Destroy gives it back.
/// </summary>
public abstract class VirtualCameraObject
{
	public string m_name;

	public Vector3 m_position;

	public bool m_isStatic;

	public int m_layer;

	public bool m_isEnable;

	public bool m_needForceShow;

	public MapEntityVO m_entity;

	public Transform m_parent;

	public SimpleObjectPool m_pool;

	protected int m_zOrder;

	protected GameObject m_gameObject;

	protected string m_image;

	public void Init()
	{
		if (m_image == null && m_entity != null)
		{
			m_image = m_entity.m_imageName;
		}
		if (!m_isEnable || m_pool == null)
		{
			return;
		}
		if (m_gameObject == null)
		{
			m_gameObject = m_pool.Get();
		}
		m_gameObject.name = m_name;
		m_gameObject.layer = m_layer;
		m_gameObject.isStatic = m_isStatic;
		m_gameObject.transform.SetParent(m_parent, false);
		m_gameObject.transform.localPosition = m_position;
		Draw();
	}

	public void Destroy()
	{
		if (m_gameObject != null && m_pool != null)
		{
			m_pool.Release(m_gameObject);
		}
		m_gameObject = null;
	}

	/// <summary>Shows the piece's image, in its z-order, on the pooled object's SpriteRenderer.</summary>
	protected void Draw()
	{
		if (m_gameObject == null)
		{
			return;
		}
		SpriteRenderer renderer = m_gameObject.GetComponent<SpriteRenderer>();
		if (renderer == null)
		{
			renderer = m_gameObject.AddComponent<SpriteRenderer>();
		}
		renderer.sprite = string.IsNullOrEmpty(m_image) ? null : ImageList.Instance.GetImage(m_image);
		renderer.sortingOrder = m_zOrder;
	}
}
