using UnityEngine;

/// <summary>A map item that takes its theme image while the remote-config switch m_switchName is on.</summary>
public class ThemeStaticItem : MonoBehaviour
{
	public string m_switchName;
	public SpriteRenderer m_renderer;
	public string m_normalImage;
	public string m_themeImage;

	protected void Start()
	{
		RemoteConfigUpdate();
	}

	public void RemoteConfigUpdate()
	{
		RemoteConfigProxy remoteConfig = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
		bool theme = remoteConfig.IsEnable(m_switchName, false);
		m_renderer.sprite = ImageList.Instance.GetImage(theme ? m_themeImage : m_normalImage);
	}
}
