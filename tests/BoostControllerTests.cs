/*
 * Drives a tier boost panel the way a scene would. xUnit builds a new instance for each test, so
 * every test wires fresh labels, buttons and progress bar into a new panel and gives a new player
 * 500 gems. Tests call the panel's handlers and popup actions directly, run frames with the panel
 * updated, and check labels, buttons, popups and gems.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BoostControllerTests
{
	readonly BoostController panel = new GameObject("TierBoostPanel").AddComponent<BoostController>();
	readonly GameObject buttonAvailable = new GameObject("ButtonAvailable"), buttonCountDown = new GameObject("ButtonCountDown");
	readonly tk2dTextMesh countDown = new tk2dTextMesh(), name = new tk2dTextMesh(), namePurchased = new tk2dTextMesh(), description = new tk2dTextMesh();
	readonly tk2dUIProgressBar progress = new tk2dUIProgressBar();

	public BoostControllerTests()
	{
		Unity.Start();
		UserProfile.player = new UserProfile { gems = 500 };
		Unity.Inspector(panel, "buttonAvailable", buttonAvailable, "buttonCountDown", buttonCountDown, "countDownText", countDown, "boostName", name,
			"boostNamePurchased", namePurchased, "boostShortDescription", description, "progressBar", progress, "boostType", BoostType.TierBoost);
	}

	PopupDataModel LastPopup
	{
		get { return PopupManager.openPopups[PopupManager.openPopups.Count - 1]; }
	}

	[Fact]
	public void InitPutsTheBoostsNameAndShortDescriptionOnTheLabels()
	{
		panel.Init();

		Assert.Equal("Tier Boost", name.text);
		Assert.Equal("Tier Boost", namePurchased.text);
		Assert.Equal("More tier points from every battle", description.text);
	}

	[Fact]
	public void PurchaseShowsThePriceConfirmationAndBeforeInitOnlyWarns()
	{
		panel.OnClickPurchase();
		Assert.Empty(PopupManager.openPopups);
		// Before Init the panel has no boost, so a purchase only logs a warning carrying the panel
		// object's name.
		Assert.Contains("Warning: Boost not found on metadata (TierBoostPanel)", Unity.console.ToString());

		panel.Init();
		panel.OnClickPurchase();

		Assert.Equal(100, LastPopup.price);
		Assert.Equal("Purchase Boost?", LastPopup.title);
		Assert.Equal("Earn double tier points from every battle for one hour.", LastPopup.message);
	}

	[Fact]
	public void ConfirmingWithEnoughGemsBuysTheBoostAndUpdateCountsItDown()
	{
		panel.Init();
		Unity.Frames(1, () => false, panel);
		Assert.True(buttonAvailable.activeSelf);
		Assert.False(buttonCountDown.activeSelf);

		panel.OnClickPurchase();
		LastPopup.action();
		// 500 gems minus the price of 100 gives 400 once the server answers; up to 300 frames
		// allow for the round trip.
		Assert.True(Unity.Frames(300, () => UserProfile.player.gems == 400));
		Unity.Frames(1, () => false, panel);

		Assert.True(UserProfile.player.TierBoost.IsActive);
		Assert.True(buttonCountDown.activeSelf);
		Assert.False(buttonAvailable.activeSelf);
		// For the one-hour boost, remaining time is 3600 seconds minus elapsed. The pattern allows
		// up to ten seconds between purchase and this frame.
		Assert.Matches(new Regex("^(00:59:5[0-9]|01:00:00)$"), countDown.text);
		// Elapsed over 3600 seconds: 0.01 leaves room for 36 seconds.
		Assert.InRange(progress.Value, 0f, 0.01f);

		// Moving the start an hour back makes elapsed reach the full duration, so the remaining
		// time clamps to zero and the purchase button returns.
		UserProfile.player.TierBoost.startTime = UserProfile.player.TierBoost.startTime.Value.AddSeconds(-3600);
		Unity.Frames(1, () => false, panel);

		Assert.Equal("00:00:00", countDown.text);
		Assert.True(buttonAvailable.activeSelf);
		Assert.False(buttonCountDown.activeSelf);
	}

	[Fact]
	public void ConfirmingWithoutEnoughGemsAsksToShopAndYesClosesPopupsAndLoadsTheShop()
	{
		UserProfile.player.gems = 99;
		panel.Init();
		panel.OnClickPurchase();
		// With 99 gems, below the price of 100, confirming opens Not enough gems on top of the
		// price popup, hence two popups are open.
		LastPopup.action();

		Assert.Equal("Not enough gems", LastPopup.title);
		Assert.Equal(2, PopupManager.openPopups.Count);

		// Yes clears every popup and loads Shop; the gems and boost stay untouched because nothing
		// was bought.
		LastPopup.action();

		Assert.Empty(PopupManager.openPopups);
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.Equal(99, UserProfile.player.gems);
		Assert.False(UserProfile.player.TierBoost.IsActive);
	}
}
