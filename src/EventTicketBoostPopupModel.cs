/*
 * Bundles the active event with a callback that receives a BoostType; the constructor sets both.
 */
using System;

public class EventTicketBoostPopupModel
{
	public EventDataModel activeEvent;
	public Action<BoostType> onBattleCallback;
	
	public EventTicketBoostPopupModel(EventDataModel activeEvent, Action<BoostType> onBattleCallback)
	{
		this.activeEvent = activeEvent;
		this.onBattleCallback = onBattleCallback;
	}
}
