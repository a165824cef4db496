// Stand-in for the platform SDK's bank (billing). It answers at once and unpaid: the balance is 0,
// purchases, authorizations and continued transactions fail and no gift code is known. Only a
// test sets pays, which makes purchases, authorizations and continued transactions succeed.
using System;
using System.Collections.Generic;

namespace Ixdalor
{
	public class Error
	{
		public int code;
		public string description;
		public string localizedDescription;

		public Error(int code, string description)
		{
			this.code = code;
			this.description = description;
			localizedDescription = description;
		}
	}

	public class Transaction
	{
		public string transactionId;
	}

	public class ItemData
	{
		public string itemId;
		public string name;
	}

	public static class SocialService
	{
		static readonly List<ItemData> ascItems = new List<ItemData> { new ItemData { itemId = "asc_100", name = "100 ASC" } };

		public static void getCurrentBalance(Action<SimpleAPIStatus, Error, string, string, int> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, "ASC", "ASC", 0);
		}

		public static void getASCItems(Action<SimpleAPIStatus, Error, List<ItemData>> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, new List<ItemData>(ascItems));
		}

		public static void purchaseASCItem(ItemData item, Action<CancelableAPIStatus, Error> callback)
		{
			callback(BankDebit.pays ? CancelableAPIStatus.CancelableAPIStatusSuccess : CancelableAPIStatus.CancelableAPIStatusError, BankDebit.Unpaid());
		}

		public static void giftASC(string giftCode, Action<SimpleAPIStatus, Error, int> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusError, new Error((int)CommonAPIError.MethodInvalidArgument, "Unknown gift code " + giftCode), 0);
		}
	}

	public static class BankDebit
	{
		public static bool pays;

		internal static Error Unpaid()
		{
			return pays ? null : new Error((int)CommonAPIError.MethodNotSupported, "Payments are not available");
		}

		public static void getTransaction(string transactionId, Action<SimpleAPIStatus, Error, Transaction> callback)
		{
			if (string.IsNullOrEmpty(transactionId))
			{ callback(SimpleAPIStatus.SimpleAPIStatusError, new Error((int)CommonAPIError.MethodMissingArgument, "No transaction id"), null); }
			else
			{ callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, new Transaction { transactionId = transactionId }); }
		}

		public static void authorizeTransaction(Transaction transaction, Action<SimpleAPIStatus, Error, Transaction> callback)
		{
			callback(pays ? SimpleAPIStatus.SimpleAPIStatusSuccess : SimpleAPIStatus.SimpleAPIStatusError, Unpaid(), transaction);
		}

		public static void cancelTransaction(Transaction transaction, Action<SimpleAPIStatus, Error, Transaction> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, transaction);
		}

		public static void continueTransaction(Transaction transaction, Action<CancelableAPIStatus, Error, Transaction> callback)
		{
			callback(pays ? CancelableAPIStatus.CancelableAPIStatusSuccess : CancelableAPIStatus.CancelableAPIStatusError, Unpaid(), transaction);
		}
	}
}
