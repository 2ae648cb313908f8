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

	public List<SecretaryVO> SECRETARY_AFFAIR_LIST
	{
		get { throw new NotImplementedException(); }
	}
}
