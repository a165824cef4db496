/*
 * Keeps the player's gems and one UserBoost per boost, made on the first request. Keys are
 * BoostDataModel objects, so lookups match because GetBoostByType returns the same cached
 * instances.
 */
using System.Collections.Generic;

public class UserProfile
{
	public static UserProfile player = new UserProfile();

	public int gems;

	Dictionary<BoostDataModel, UserBoost> boosts = new Dictionary<BoostDataModel, UserBoost>();

	public bool CanAfford(int price)
	{
		return gems >= price;
	}

	public UserBoost GetOrCreateBoost(BoostDataModel boost)
	{
		UserBoost userBoost;
		if (!boosts.TryGetValue(boost, out userBoost))
		{
			userBoost = new UserBoost(boost);
			boosts[boost] = userBoost;
		}
		return userBoost;
	}

	public UserBoost TierBoost
	{
		get { return GetOrCreateBoost(BoostDataModel.GetBoostByType(BoostType.TierBoost)); }
	}
}
