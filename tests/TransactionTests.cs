/*
 * Runs a BuyEnergy purchase through TransactionManager against the loopback game server.
 * Unity.Frames pumps NetworkQueue and TransactionQueue, and progress is read from the "Purchase
 * transaction BuyEnergy: step" console lines. Each test changes one factor: bank payment, the
 * player's decision, when the decline happens, non-premium mode, or a reset.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TransactionTests
{
	const TransactionType type = TransactionType.BuyEnergy;
	bool applied;
	/// <summary>
	/// Stays null unless the server's final answer arrives.
	/// </summary>
	ServerUtilities.BaseResponse completed;

	public TransactionTests()
	{
		Unity.Start();
	}

	void Begin()
	{
		JsonObject data = new JsonObject();
		data.SetString("item", "energy");
		// The request's first callback marks the game logic applied, and the second stores the
		// server response.
		TransactionManager.BeginTransaction(type, () => TransactionManager.GameServerRequest(type, "buy_energy", data, () => applied = true, response => completed = response));
	}

	static bool Logged(TransactionStep step)
	{
		// The trailing space means a step name only counts when it is followed by a space, so a
		// step whose name starts another step's name is not matched.
		return Unity.console.ToString().Contains("Purchase transaction " + type + ": " + step + " ");
	}

	void BeginAndWaitForTheBank()
	{
		Begin();
		// Up to 300 frames, about 3 seconds at 10 ms each, for the bank get to finish.
		Assert.True(Unity.Frames(300, () => Logged(TransactionStep.GetTransactionComplete)));
	}

	[Fact]
	public void AuthorizedAndPaidAppliesTheLogicAndCompletesWithTheServersAnswer()
	{
		Ixdalor.BankDebit.pays = true;
		BeginAndWaitForTheBank();

		TransactionManager.MarkTransactionAuthorized(type, true);
		Assert.True(applied);
		// The server answers asynchronously, so frames are pumped until the response lands.
		Assert.True(Unity.Frames(300, () => completed != null));

		JsonObject result = completed.json.GetObject("result");
		Assert.False((bool)result["start_transaction"]);
		// 36 lowercase hex digits and hyphens, the GUID text form.
		Assert.Matches(new Regex("^[0-9a-f-]{36}$"), result.GetString("transaction_id"));
		Assert.Equal("energy", result.GetString("item"));
		Assert.Equal(new[] { "Begin", "StartTransactionComplete", "GetTransactionComplete", "PlayerMarkAuthorized", "AuthorizationComplete", "EndSuccess" },
			Regex.Matches(Unity.console.ToString(), "Purchase transaction " + type + ": (\\w+)").Select(match => match.Groups[1].Value));
	}

	[Fact]
	public void AuthorizedButUnpaidShowsTheErrorPopupAndNeverCompletes()
	{
		BeginAndWaitForTheBank();

		TransactionManager.MarkTransactionAuthorized(type, true);
		// The condition is never true, so this just runs all 30 frames.
		Unity.Frames(30, () => false);

		Assert.True(applied);
		Assert.Equal("Transaction failed", Assert.Single(PopupManager.openPopups).title);
		Assert.True(Logged(TransactionStep.EndError));
		Assert.Null(completed);
	}

	[Fact]
	public void DeclinedCancelsAtTheBankOnceTheServerGaveAnId()
	{
		BeginAndWaitForTheBank();

		TransactionManager.MarkTransactionAuthorized(type, false);
		Unity.Frames(30, () => false);

		Assert.True(Logged(TransactionStep.EndCancelled));
		Assert.False(applied);
		Assert.Null(completed);
	}

	[Fact]
	public void DeclinedBeforeTheServerAnsweredDropsTheStartRequestAndThePendingGet()
	{
		Begin();
		// The decline happens before any frame has run, so no later step gets logged, not even the
		// cancellation.
		TransactionManager.MarkTransactionAuthorized(type, false);
		Unity.Frames(30, () => false);

		Assert.False(Logged(TransactionStep.StartTransactionComplete));
		Assert.False(Logged(TransactionStep.GetTransactionComplete));
		Assert.False(Logged(TransactionStep.EndCancelled));
		Assert.Null(completed);
	}

	[Fact]
	public void NonPremiumSkipsTheBankAndCompletes()
	{
		// The server's non-premium mode makes it answer with the id "non-premium" and raise no
		// popup.
		Unity.server.nonPremium = true;
		BeginAndWaitForTheBank();

		TransactionManager.MarkTransactionAuthorized(type, true);

		Assert.True(Unity.Frames(300, () => completed != null));
		Assert.Equal("non-premium", completed.json.GetObject("result").GetString("transaction_id"));
		Assert.Empty(PopupManager.openPopups);
	}

	[Fact]
	public void ResetCancelsThePendingRequestsAndEmptiesTheQueue()
	{
		Begin();
		Singleton<TransactionManager>.instance.Reset();
		Unity.Frames(30, () => false);

		Assert.False(Logged(TransactionStep.StartTransactionComplete));
		bool ran = false;
		// The action runs right away without any frames, which shows that Reset left the queue
		// empty.
		Singleton<TransactionQueue>.instance.PushAction(new TransactionState { transactionID = "t-1" }, TransactionQueue.QueueAction.GetTransaction, state => ran = true);
		Assert.True(ran);
	}
}
