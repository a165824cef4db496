using LitJson;

/// <summary>
/// A JSON object. Parse with JsonMapper.ToWrapper(() => new JsonObject(), text), so nested objects
/// are JsonObjects too.
/// </summary>
public class JsonObject : JsonData
{
	public bool Contains(string key)
	{
		return ContainsKey(key);
	}

	public JsonObject GetObject(string key)
	{
		return (JsonObject)this[key];
	}

	public string GetString(string key)
	{
		return (string)this[key];
	}

	public void SetBoolean(string key, bool value)
	{
		this[key] = value;
	}

	public void SetString(string key, string value)
	{
		this[key] = value;
	}
}
