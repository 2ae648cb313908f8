/*
 * Discount record for a gem pack: id, stored gem count, IAP SKU and special id, with
 * ServerGemCount reading the value from remote config.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class DiscountVO
{
	public string m_id;
	public ObscuredInt m_gemCount;
	public string m_iapSku;
	public int m_specialId;
	
	private RemoteConfigProxy m_pxRemote;
	/// <summary>
	/// Looks up the remote config proxy on first use and caches it, then asks it for the SKU's
	/// number with m_gemCount passed as the second argument.
	/// </summary>
	public int ServerGemCount
	{
		get
		{
			if (m_pxRemote == null)
			{
				m_pxRemote = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
			}
			return m_pxRemote.GetNumParam1ToInt(m_iapSku, m_gemCount);
		}
	}

	public DiscountVO()
	{
	}

	public DiscountVO(string id, int gemCnt, string iapSku, int specialId = 0)
	{
		m_id = id;
		m_gemCount = gemCnt;
		m_iapSku = iapSku;
		m_specialId = specialId;
	}
}
