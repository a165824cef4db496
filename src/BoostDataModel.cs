using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Boost metadata, read once from Resources/Metadata/Boosts.json, keyed by BoostType name.
/// </summary>
public class BoostDataModel
{
	public string name;
	public string ShortDescription;
	public string Description;
	public int Price;
	/// <summary>
	/// In seconds.
	/// </summary>
	public int Duration;

	static Dictionary<string, BoostDataModel> boosts;

	public static BoostDataModel GetBoostByType(BoostType type)
	{
		if (boosts == null)
		{
			boosts = JsonMapper.ToObject<Dictionary<string, BoostDataModel>>(Resources.Load<TextAsset>("Metadata/Boosts").text);
		}

		BoostDataModel boost;
		return boosts.TryGetValue(type.ToString(), out boost) ? boost : null;
	}
}
