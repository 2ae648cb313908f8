using Newtonsoft.Json;

/// <summary>JSON text to and from objects.</summary>
public static class JsonTool
{
	public static string Serialize(object obj)
	{
		return JsonConvert.SerializeObject(obj);
	}

	public static T Deserialize<T>(string json)
	{
		return JsonConvert.DeserializeObject<T>(json);
	}
}
