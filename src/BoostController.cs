/*
 * Drives one boost's panel. Init looks up the boost data for the inspector-chosen boostType, gets
 * or creates the player's copy, and fills the name and description labels. Update then picks the
 * countdown or the available button each frame. A purchase click opens a price confirmation, and
 * confirming it either buys through the session manager or, when the player can't afford it,
 * offers the shop.
 */
using UnityEngine;

public class BoostController : MonoBehaviour
{
	#region Inspector fields
	[SerializeField]
	GameObject buttonAvailable;
	[SerializeField]
	GameObject buttonCountDown;
	[SerializeField]
	tk2dTextMesh countDownText;
	[SerializeField]
	tk2dTextMesh boostName;
	[SerializeField]
	tk2dTextMesh boostNamePurchased;
	[SerializeField]
	tk2dTextMesh boostShortDescription;
	[SerializeField]
	tk2dUIProgressBar progressBar;
	[SerializeField]
	BoostType boostType;
	#endregion

	#region Fields
	BoostDataModel boostDataModel;
	UserBoost userBoost;
	/// <summary>
	/// Set only by Init, and Update does nothing until then, so Init must run before the panel
	/// shows any state.
	/// </summary>
	bool _initialized = false;
	#endregion

	#region Init
	public void Init()
	{
		boostDataModel = BoostDataModel.GetBoostByType(boostType);
		userBoost = UserProfile.player.GetOrCreateBoost(boostDataModel);
		boostName.text = boostDataModel.name;
		boostNamePurchased.text = boostDataModel.name;
		boostShortDescription.text = boostDataModel.ShortDescription;
		_initialized = true;
	}
	#endregion

	#region Updates
	void Update()
	{
		if (!_initialized)
		{ return; }

		// While the player's tier boost is active, progress below 1 keeps the countdown button up;
		// at 1 or more the countdown is over and the available button returns.
		if (UserProfile.player.TierBoost.IsActive)
		{
			countDownText.text = TimeFormats.GetTimeString(userBoost.GetRemainingTime(), TimeFormat.NUMBER);
			progressBar.Value = userBoost.CountdownProgress;

			if (userBoost.CountdownProgress >= 1f)
			{ SetStateButtons(false); }
			else
			{ SetStateButtons(true); }
		}
		else
		{ SetStateButtons(false); }
	}

	/// <summary>
	/// Exactly one of the two buttons is active after each call.
	/// </summary>
	void SetStateButtons(bool isBoostRunning)
	{
		buttonCountDown.SetActive(isBoostRunning);
		buttonAvailable.SetActive(!isBoostRunning);
	}
	#endregion

	#region - Buttons
	public void OnClickPurchase()
	{
		// boostDataModel stays null until Init has run.
		if (boostDataModel == null)
		{
			Log.Warning("Boost not found on metadata", gameObject);
			return;
		}

		// PurchaseTierBoost is passed as the popup's confirm action, so the purchase waits for the
		// player's confirmation.
		PopupManager.ShowPopup( 
		                       PopupDataModel.PriceConfirmationPopUp(
							boostDataModel.Price, 
							"ui_purchase_tier_boost_title".Localize("Purchase Boost?"), 
							boostDataModel.Description,
							PurchaseTierBoost));
	}
	#endregion

	#region - Purchasing
	public void PurchaseTierBoost()
	{
		if (UserProfile.player.CanAfford(boostDataModel.Price))
		{
			Singleton<SessionManager>.instance.PurchaseBoost(boostDataModel, false);
		}
		else
		{ 
			NotEnoughGems();
		}
	}
	#endregion

	#region Confirmation Popup Handlers
	void NotEnoughGems()
	{
		// On yes, every popup is closed before the shop loads.
		PopupManager.ShowPopup(PopupDataModel.NoYes("ui_not_enough_gems_title".Localize("Not enough gems"),
		                            "ui_not_enough_gems_desc".Localize("Do you want to go buy more gems?"), () =>
		                            {
			PopupManager.DestroyAllPopups();
			TopBarController.instance.LoadShop();
		}));
	}
	#endregion
}
