/*
 * Wraps asynchronous Ixdalor SocialService and BankDebit calls in static helpers that log each
 * outcome and pass it on to a caller's callback. Each helper hands a lambda to the service and
 * switches on the status that comes back, and errors are logged with their code and description.
 * The currency and item queries call back only on success. Purchase, gift and the second step of
 * transaction continuation report false on error or cancel.
 */
using System.Collections.Generic;
using LitJson;
using Ixdalor;

namespace IxdalorTools
{
	public class IxdalorBankHelper
	{
		/// <summary>
		/// The balance amount reaches cb only on success; on error nothing is passed back, so a
		/// caller waiting on cb is never released.
		/// </summary>
		public static void GetCurrencyBalance(System.Action<int> cb)
		{
			Ixdalor.SocialService.getCurrentBalance((status, error, currency, currencyName, amount) =>
			{
				switch (status)
				{
					case SimpleAPIStatus.SimpleAPIStatusError:
						Log.Error("Ixdalor Bank: Getting user currency failed with code "+error.code+"! "+error.localizedDescription);
						break;
					case SimpleAPIStatus.SimpleAPIStatusSuccess:
						cb(amount);
						break;
				}
			});
		}
		
		/// <summary>
		/// The bool is true whenever cb runs, because cb is only called on success; errors are
		/// logged and cb is skipped.
		/// </summary>
		public static void GetASCitems(System.Action<bool, List<ItemData>> cb)
		{
			Ixdalor.SocialService.getASCItems((status, error, items) => 
			{	
				switch (status)
				{
					case SimpleAPIStatus.SimpleAPIStatusError:
						Log.Error("Ixdalor Bank: Getting Items failed with code "+error.code+"! "+error.localizedDescription);
						break;
					case SimpleAPIStatus.SimpleAPIStatusSuccess:
						Log.Debug("Ixdalor Bank: Getting Items success ");
						cb(true, items);
						break;
				}
			});
		}

		public static void PurchaseASC(ItemData ASCitem, System.Action<bool> cb)
		{
			Log.Debug("Ixdalor Bank: Trying to purchase the item: {0} -> {1}", ASCitem.itemId, ASCitem.name);
			Ixdalor.SocialService.purchaseASCItem(ASCitem,(status, error) =>
			{
				switch (status)
				{
					case CancelableAPIStatus.CancelableAPIStatusError:
						Log.Error("Ixdalor Bank: Purchase failed with code "+error.code+"! "+error.localizedDescription);
						cb(false);
						break;
					// A player cancel is reported as false, the same as an error, so callers
					// cannot tell the two apart from cb alone.
					case CancelableAPIStatus.CancelableAPIStatusCancel:
						Log.Debug("Ixdalor Bank: Purchase was cancelled");
						cb(false);
						break;
					case CancelableAPIStatus.CancelableAPIStatusSuccess:
						Log.Debug("Ixdalor Bank: Purchase success");
						cb(true);
						break;
				}
			});
		}

		public static void GiftASC(string giftCode, System.Action<bool> cb)
		{
			Log.Debug("Ixdalor Bank: Trying to gift with the code: {0}", giftCode);
			Ixdalor.SocialService.giftASC(giftCode,(status, error, amount) =>
			{
				// The gifted amount is logged before the status is checked, so it is logged on the
				// error path as well.
				Log.Info("Gifted: {0}",amount);
				switch (status)
				{
					case SimpleAPIStatus.SimpleAPIStatusError:
						Log.Error("Ixdalor Bank: Purchase failed with code "+error.code+"! "+error.localizedDescription);
						cb(false);
						break;
					case SimpleAPIStatus.SimpleAPIStatusSuccess:
						Log.Debug("Ixdalor Bank: Purchase success");
						cb(true);
						break;
				}
			});
		}

		/// <summary>
		/// Chains two calls: fetch the transaction by trId, then continue it, and cb fires only
		/// from the second call.
		/// </summary>
		public static void ContinueTransaction(string trId, System.Action<bool> cb)
		{
			BankDebit.getTransaction(trId, (status, error, transaction) =>
			{
				switch (status)
				{
					case SimpleAPIStatus.SimpleAPIStatusError:
						Log.Error("Ixdalor Bank: Getting transaction failed with code "+error.code+"! "+error.localizedDescription);
						// Return, not break, ends the outer lambda here, so continueTransaction is
						// never started and cb is never called.
						return;
					case SimpleAPIStatus.SimpleAPIStatusSuccess:
						Log.Debug("Ixdalor Bank: Getting transaction success ");
						break;
				}

				//Do new transaction based on the retrieved object
				BankDebit.continueTransaction(transaction,(continueStatus, continueError,continueTransaction) =>
				{	
					switch (continueStatus)
					{
						case CancelableAPIStatus.CancelableAPIStatusError:
							Log.Error("Ixdalor Bank: Continue transaction failed with code "+continueError.code+"! "+continueError.localizedDescription);
							cb(false);
							break;
						case CancelableAPIStatus.CancelableAPIStatusCancel:
							Log.Debug("Ixdalor Bank: Continue transaction was cancelled");
							cb(false);
							break;
						case CancelableAPIStatus.CancelableAPIStatusSuccess:
							Log.Debug("Ixdalor Bank: Continue transaction success");
							cb(true);
							break;
					}
				});
			});
		}
	}
}
