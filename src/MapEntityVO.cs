/// <summary>
/// What a map cell or item shows: a prefab, or an image (with its resolved sprite name) placed with
/// an offset and a scale.
/// </summary>
public class MapEntityVO
{
	public string m_prefabName;
	public string m_imageName;
	public string m_realImageName;
	public int m_offsetX;
	public int m_offsetY;
	public float m_scale = 1f;

	/// <summary>An entity without a prefab is drawn from its image.</summary>
	public bool IsImage
	{
		get { return string.IsNullOrEmpty(m_prefabName); }
	}
}
