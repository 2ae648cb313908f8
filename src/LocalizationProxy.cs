using System;
using PureMVC.Patterns;

/// <summary>
/// The string table: the cached copy downloaded from remote config, and its updates.
/// </summary>
public class LocalizationProxy : Proxy
{
	public new const string NAME = "proxy_localization";

	public LocalizationProxy() : base(NAME)
	{
	}

	/// <summary>Loads the cached string table; false when there is none.</summary>
	public bool LoadCachedStringTable()
	{
		throw new NotImplementedException();
	}

	public void UpdateLocalizationText(string url, string md5)
	{
		throw new NotImplementedException();
	}

	public void UpdateStringTableText(string url, string md5)
	{
		throw new NotImplementedException();
	}
}
