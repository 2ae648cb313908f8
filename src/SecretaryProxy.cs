using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The secretary's services (sleep and harvest tickets) shown in the boss room.
/// </summary>
public class SecretaryProxy : Proxy
{
	public new const string NAME = "proxy_secretary";

	public SecretaryProxy() : base(NAME)
	{
	}

	protected List<SecretaryVO> m_affairs;

	/// <summary>
	/// Short and long hospital sleep (affair 0), short and long auto-harvest (affair 1); the param is
	/// the duration in seconds, the ticket index the ProfileVO ticket that pays instead of gems.
	/// </summary>
	public List<SecretaryVO> SECRETARY_AFFAIR_LIST
	{
		get
		{
			if (m_affairs == null)
			{
				m_affairs = new List<SecretaryVO>
				{
					new SecretaryVO(0, 7200f, 20f, "secretary_001", 0),
					new SecretaryVO(0, 28800f, 60f, "secretary_002", 1),
					new SecretaryVO(1, 3600f, 10f, "secretary_003", 2),
					new SecretaryVO(1, 14400f, 30f, "secretary_004", 3),
				};
			}
			return m_affairs;
		}
	}
}
