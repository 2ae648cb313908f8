using System;

/// <summary>
/// Cloud-save sync state kept as JSON under the "sync_saver_key" prefs key; a new one means no
/// other device holds the save. Its fields come with the sync job.
/// </summary>
[Serializable]
public class SaverSyncInfoVO
{
}
