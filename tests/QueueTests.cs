/*
 * Checks how TransactionQueue orders, skips and stops its items, and how the server treats
 * NetworkQueue request bodies against their signatures. Get pushes a GetTransaction item whose
 * handlers record the transaction id on success, or "error" and the code on failure, into ran. The
 * asserts therefore read the order and outcome of the handlers from that list.
 */
using System.Collections.Generic;
using Xunit;

public class QueueTests
{
	readonly TransactionQueue queue = Singleton<TransactionQueue>.instance;
	readonly List<string> ran = new List<string>();

	public QueueTests()
	{
		Unity.Start();
	}

	TransactionQueue.QueueItem Get(string id, System.Func<bool> waitForCondition = null)
	{
		return queue.PushAction(new TransactionState { transactionID = id }, TransactionQueue.QueueAction.GetTransaction,
			state => ran.Add(state.transactionID), (state, error) => ran.Add("error " + error.code), waitForCondition);
	}

	[Fact]
	public void AWaitingItemHoldsTheItemsBehindItUntilItsConditionHolds()
	{
		bool ready = false;
		Get("first", () => ready);
		Get("second");
		Unity.Frames(3, () => false);
		Assert.Empty(ran);

		// Once ready, a single frame runs both the held item and the one queued behind it.
		ready = true;
		Unity.Frames(1, () => false);

		Assert.Equal(new[] { "first", "second" }, ran);
	}

	[Fact]
	public void ACancelledItemIsSkippedWithoutItsHandlers()
	{
		TransactionQueue.QueueItem first = Get("first", () => false);
		Get("second");
		first.cancelled = true;
		Unity.Frames(1, () => false);

		Assert.Equal(new[] { "second" }, ran);
	}

	[Fact]
	public void AnErrorStopsTheQueueUntilReset()
	{
		// The test expects a null id to fail with code 20002 and the failure to stop the queue, so
		// second never runs.
		Get(null);
		Get("second");
		Unity.Frames(3, () => false);
		Assert.Equal(new[] { "error 20002" }, ran);

		queue.Reset();
		Get("third");

		// No frame runs between Get and this assert, so after Reset an item pushed onto an idle
		// queue must run during PushAction itself.
		Assert.Equal(new[] { "error 20002", "third" }, ran);
	}

	[Fact]
	public void TheServerRefusesABodyChangedAfterSigningAndTakesItOnceSignedAgain()
	{
		SessionManager session = Singleton<SessionManager>.instance;
		JsonObject data = new JsonObject();
		data.SetBoolean("start_transaction", true);
		NetworkQueue.Request held = session.SignedRequest<ServerUtilities.BaseResponse>("POST", "held", data, (resp, json) => ran.Add("held"));
		// held never becomes sendable, showing that NetworkQueue still sends the request behind
		// it. Cancelling it at the end lets a later Update drop it.
		held.waitForCondition = () => false;
		NetworkQueue.Request request = session.SignedRequest<ServerUtilities.BaseResponse>("POST", "test", data, (resp, json) => ran.Add((string)json["result"]["note"]));
		data.SetString("note", "signed again");
		// The body changes but the signature still covers the earlier body. The server therefore
		// answers 403 and NetworkQueue logs an error instead of calling onResponse.
		request.body = data.ToJson();
		session.QueueRequest(held);
		session.QueueRequest(request);

		Assert.True(Unity.Frames(300, () => Unity.console.ToString().Contains("403")));
		Assert.Empty(ran);

		// Re-signing matches the signature to the new body. The server echoes the body under
		// result, so note reads back "signed again".
		session.SetSignedRequestBody(request, data);
		session.QueueRequest(request);

		Assert.True(Unity.Frames(300, () => ran.Count > 0));
		Assert.Equal(new[] { "signed again" }, ran);
		held.cancelled = true;
	}
}
