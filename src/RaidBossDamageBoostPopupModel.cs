/*
 * Holds an active event and a callback that takes a BoostType; the constructor sets both.
 */
using System;

public class RaidBossDamageBoostPopupModel
{
	public EventDataModel activeEvent;
	public Action<BoostType> onBattleCallback;
	
	public RaidBossDamageBoostPopupModel(EventDataModel activeEvent, Action<BoostType> onBattleCallback)
	{
		this.activeEvent = activeEvent;
		this.onBattleCallback = onBattleCallback;
	}
}
