using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The Chang'e red-packet event, fed the same REDPACK_DATA table as WuKongProxy.
/// </summary>
public class ChangEProxy : Proxy
{
	public new const string NAME = "proxy_change";

	protected List<RedPacketVO> m_redPackets = new List<RedPacketVO>();

	public ChangEProxy() : base(NAME)
	{
	}

	public void SetData(List<RedPacketVO> redPackets)
	{
		m_redPackets = redPackets;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}
}
