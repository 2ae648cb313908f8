using System.Collections.Generic;
using PELTARO;

/// <summary>The COPRA account record: the linked providers by type.</summary>
public class _accountDBTable_
{
    public Dictionary<string, AuthProviderData> ProviderData = new Dictionary<string, AuthProviderData>();
}

/// <summary>The COPRA profile record: where the cloud save can be downloaded.</summary>
public class _profileDBTable_
{
    public string S3_Uni_URL;
}
