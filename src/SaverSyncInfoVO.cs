using System;

/// <summary>
/// Cloud-save sync state kept as JSON under the "sync_saver_key" prefs key; a new one means no
/// other device holds the save.
/// </summary>
[Serializable]
public class SaverSyncInfoVO
{
	/// <summary>When the save was last uploaded (local time, as shown); empty when never.</summary>
	public string m_lastUploadingTime = "";
	/// <summary>Set when another device took the cloud save's lock: this copy no longer saves.</summary>
	public bool m_freeze;
}
