using System;
using System.Collections.Generic;
using Ixdalor;
using LitJson;

/// <summary>
/// Runs two-step server transactions. There is at most one state per TransactionType, and a state
/// leaves the table once the player authorizes or declines.
/// </summary>
public class TransactionManager : Singleton<TransactionManager>
{
	/// <summary>
	/// This is static. Reset swaps in a new dictionary rather than clearing it, so states still
	/// referenced by queued requests keep their data.
	/// </summary>
	private static Dictionary<TransactionType, TransactionState> transactionTable = new Dictionary<TransactionType, TransactionState>();

	public void Reset()
	{
		foreach (TransactionState state in transactionTable.Values)
		{
			//Tell the queue that this is no longer a valid transaction if the request hasnt been sent yet
			if (state.completeRequest != null)
			{
				state.completeRequest.cancelled = true;
			}

			if (state.startRequest != null)
			{
				state.startRequest.cancelled = true;
			}
		}

		//Reset transactionTable and the queue
		transactionTable = new Dictionary<TransactionType, TransactionState>();
		Singleton<TransactionQueue>.instance.Reset();
	}

	//This function is the entry point to all ixdalor transactions.
	public static void BeginTransaction(TransactionType type, System.Action callEndpointFunction)
	{
		//Get transaction state and set up values to save state of the transaction
		TransactionState state = GetOrCreateTransactionState(type);
		// These flags are reset because an existing state for this type is reused, not recreated.
		state.callEndpointFunction = callEndpointFunction;
		state.hasAuthorized = false;
		state.hasDeclined = false;

		//Give this transaction a unique local ID incase we need to correlate it against something
		state.uniqueLocalID = Guid.NewGuid();

		//Say that the transaction has started so that other transactions of this type cannot begin until it is finished
		state.started = true;

		Reporting.PurchaseTransactionStep(TransactionStep.Begin, state);

		//The answer to this call will be in MarkTransactionAuthorized
		callEndpointFunction();

		// getAction is kept so that a decline before the server returned an ID can cancel it.
		state.getAction = Singleton<TransactionQueue>.instance.PushAction(
			//Push get transaction onto the queue
			state,
			TransactionQueue.QueueAction.GetTransaction,
			HandleGetTransactionSuccess,
			HandleError,
			//Check function, in this context we will make sure that the transactionID was populated in the state from the server response
			() => state.transactionID != null);
	}

	/// <summary>
	/// Builds two POSTs to the same endpoint that share one jsonData object. The start request
	/// obtains transaction_id, and the complete request is held until authorization.
	/// </summary>
	public static void GameServerRequest(TransactionType type, string endpoint, JsonObject data, System.Action applyLogicFunction, Action<ServerUtilities.BaseResponse> completeCallback)
	{
		TransactionState state = GetOrCreateTransactionState(type);
		state.applyLogicFunction = applyLogicFunction;
		state.completeCallback = completeCallback;

		state.jsonData = data;
		state.endpoint = endpoint;

		// Order matters here. The start response handler writes the ID into completeRequest, which
		// only exists once SendCompleteRequest has run.
		SendStartRequest(state);
		SendCompleteRequest(state);
	}

	private static void SendStartRequest(TransactionState state)
	{
		//Set this flag so the server knows we are requesting a transactionID
		state.jsonData.SetBoolean("start_transaction", true);

		//Send the first request to the server, this will set the transactionID
		state.startRequest = Singleton<SessionManager>.instance.SignedRequest<ServerUtilities.BaseResponse>("POST", state.endpoint, state.jsonData, ((resp, json) => 
		{
			Reporting.PurchaseTransactionStep(TransactionStep.StartTransactionComplete, state);

			//Take the transactionID from the server response and locally store it incase we cant get it at the time of authorization
			if (resp.json.Contains("result"))
			{
				JsonObject result = resp.json.GetObject("result");
				if (result.Contains("transaction_id"))
				{
					state.transactionID = result.GetString("transaction_id");

					//Update the json data which will be sent in the next request to include the transfaction ID
					state.jsonData["transaction_id"] = state.transactionID;
					//Update the request object with the new json data
					Singleton<SessionManager>.instance.SetSignedRequestBody(state.completeRequest , state.jsonData);
				}
			}
			else
			{
				Log.Error("No transactionID returned from server.");
			}
		}));

		Singleton<SessionManager>.instance.QueueRequest(state.startRequest);
	}

	private static void SendCompleteRequest(TransactionState state)
	{
		//Set this flag so the server knows we must be completing our transaction
		state.jsonData.SetBoolean("start_transaction", false);
		//Set this so that the server can find the transaction we created earlier
		state.jsonData.SetString("transaction_id", state.transactionID);

		// jsonData is the same object the start request was built from, now with start_transaction
		// set to false.
		state.completeRequest = Singleton<SessionManager>.instance.SignedRequest<ServerUtilities.BaseResponse>("POST", state.endpoint, state.jsonData, ((resp, json) => 
		{
			//Final step is that every transaction calls its complete callback
			Reporting.PurchaseTransactionStep(TransactionStep.EndSuccess, state);
			if (state.completeCallback != null)
			{
				state.completeCallback(resp);
			}
		}));
		//Wait until the authorization has been passed to the server before sending
		state.completeRequest.waitForCondition = () => state.authorizationComplete;
		state.completeRequest.showLoadingPopupDelay = -1;
		
		Singleton<SessionManager>.instance.QueueRequest(state.completeRequest);
	}

	//This function is called once the player has answered the authorization request
	public static void MarkTransactionAuthorized(TransactionType type, bool value)
	{
		//Get the state using the type as the key
		TransactionState state = GetOrCreateTransactionState(type);

		// A repeated call finds no entry, because the first call removed it.
		// GetOrCreateTransactionState then returns a new state with started false, so the call
		// ends here.
		if (!state.started)
		{
			//This should never happen
			//If it gets here that means that MarkTransaction(Authorized/Declined) was called more than once
			return;
		}

		// Either branch ends by removing the type from the table, so the next BeginTransaction for
		// this type gets a new state.
		if (value == true)
		{
			//Save the fact that this player authorized this transaction
			state.hasAuthorized = true;
			// The local game logic is applied before the server has confirmed the authorization.
			Reporting.PurchaseTransactionStep(TransactionStep.PlayerMarkAuthorized, state);

			//Call the function passed in from GameServerRequest earlier which will tell the game what to change locally
			state.applyLogicFunction(); 

			//Since the player authorized this transaction, pass the authorization to the server
			Singleton<TransactionQueue>.instance.PushAction(
				state,
				TransactionQueue.QueueAction.Authorize,
				ContinueAuthorizedTransaction,
				HandleError);
		}
		else
		{
			//Save the fact that this player declined this transaction
			state.hasDeclined = true;

			Reporting.PurchaseTransactionStep(TransactionStep.PlayerMarkDeclined, state);

			//If the game had already startd the complete request, cancel it to prevent once more from attempted authorization
			if (state.completeRequest != null)
			{
				state.completeRequest.cancelled = true;
			}

			//If we have either Object or ID then we know that there is a transaction on the server and we need to cancel
			if (state.transactionObject != null || state.transactionID != null)
			{
				Singleton<TransactionQueue>.instance.PushAction(
					state,
					TransactionQueue.QueueAction.Cancel,
					ContinueCancelledTransaction,
					HandleError);
			}
			else
			{
				//If we do not have either then the server has not answered yet, so we cancel the start request
				//if it is still queued, and the get transaction on the queue
				if (state.startRequest != null)
				{
					state.startRequest.cancelled = true;
				}
				state.getAction.cancelled = true;
			}
		}

		//Remove the transaction from the table, which is how we indicate that a transaction is no longer in progress
		transactionTable.Remove(type);
	}

	/// <summary>
	/// Setting this flag releases completeRequest, whose waitForCondition reads it.
	/// </summary>
	private static void ContinueAuthorizedTransaction(TransactionState state)
	{
		//The queue will call this function once the authorization has be passed to the server

		state.authorizationComplete = true;
		Reporting.PurchaseTransactionStep(TransactionStep.AuthorizationComplete, state);
	}

	private static void ContinueCancelledTransaction(TransactionState state)
	{
		//The queue will call this once the cancel has been sent to the server

		Reporting.PurchaseTransactionStep(TransactionStep.EndCancelled, state);
	}

	private static void HandleGetTransactionSuccess(TransactionState state)
	{
		//This is called by the queue when get transaction completes successfully

		Reporting.PurchaseTransactionStep(TransactionStep.GetTransactionComplete, state);
	}

	private static void HandleError(TransactionState state, Ixdalor.Error error)
	{
		//This is called by the queue when any errors occur
		Log.Error("Ixdalor Transaction Error type:" + state.type.ToString() + " error:" + error.description);
		PopupManager.ShowPopup(PopupDataModel.IxdalorTransactionError(error));

		Reporting.PurchaseTransactionStep(TransactionStep.EndError, state);
	}

	//Utility to make sure that a transaction state flag doesnt already exist for the passed in type
	private static TransactionState GetOrCreateTransactionState(TransactionType type)
	{
		// GameServerRequest and MarkTransactionAuthorized also call this, so they create a state
		// when none exists for the type.
		TransactionState state = null;

		//Create a state if one doesnt exist, otherwise return the existing one
		if (!transactionTable.ContainsKey(type))
		{
			state = new TransactionState();
			state.type = type;

			transactionTable[type] = state;
		}
		else
		{
			state = transactionTable[type];
		}

		return state;
	}
}

/// <summary>
/// A mutable record shared by the manager, the transaction queue and both network requests, which
/// all read and write the same instance.
/// </summary>
public class TransactionState
{
	public TransactionType type;
	public bool started;
	public bool hasAuthorized;
	public bool hasDeclined;
	public bool authorizationComplete;
	public System.Action callEndpointFunction;
	public System.Action applyLogicFunction;
	public string transactionID;
	public Ixdalor.Transaction transactionObject;
	public Guid uniqueLocalID;
	public TransactionQueue.QueueItem getAction;

	public JsonObject jsonData;
	public string endpoint;
	public Action<ServerUtilities.BaseResponse> completeCallback;

	public NetworkQueue.Request startRequest;
	public NetworkQueue.Request completeRequest;
}
