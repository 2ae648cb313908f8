using UnityEngine;

/// <summary>Shows its target only while the remote-config switch m_switchName is on.</summary>
public class SwitchActive : MonoBehaviour
{
	public string m_switchName;
	public bool m_defaultValue;
	public GameObject m_target;

	protected void Start()
	{
		RemoteConfigUpdate();
	}

	public void RemoteConfigUpdate()
	{
		RemoteConfigProxy remoteConfig = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
		GameObject target = (m_target != null) ? m_target : gameObject;
		target.SetActive(remoteConfig.IsEnable(m_switchName, m_defaultValue));
	}
}
