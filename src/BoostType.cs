/// <summary>
/// Boost kinds; each name is the key looked up in the boost metadata.
/// </summary>
public enum BoostType
{
	TierBoost,
	EventTicketBoost,
	RaidBossDamageBoost,
}
