// Does Unity's part for the game's scripts: creates the objects, sets their inspector fields, runs
// frames and presses the buttons, printing what each step shows.
// Usage: dotnet run --project example [-- gems]
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Ixdalor;
using IxdalorTools;
using UnityEngine;

/// <summary>
/// Each entry must have a non-public instance Update; otherwise GetMethod gives null and the Invoke
/// throws. Frames calls those Updates once per frame, in list order.
/// </summary>
static class Program
{
	static readonly List<object> scripts = new List<object>();

	static void Main(string[] args)
	{
		string url = GameServer.LoopbackUrl();
		// The server listens only inside this block and checks signatures with the session's own
		// secret. BankHelper and NativeData run after it has closed.
		using (new GameServer(url, Singleton<SessionManager>.instance.secret))
		{
			Singleton<SessionManager>.instance.serverUrl = url;
			// The first argument, when given, sets the starting gems; otherwise the player starts
			// with 500. A count below the boost's price, such as the tests' 99 against 100, takes
			// the Not enough gems branch.
			UserProfile.player.gems = args.Length > 0 ? int.Parse(args[0]) : 500;
			// Both queues are updated every frame from here on. BoostPanel later puts its panel
			// ahead of them.
			scripts.Add(Singleton<NetworkQueue>.instance);
			scripts.Add(Singleton<TransactionQueue>.instance);
			BoostPanel();
			Transactions();
		}
		BankHelper();
		NativeData();
	}

	static void BoostPanel()
	{
		BoostController panel = new GameObject("TierBoostPanel").AddComponent<BoostController>();
		GameObject buttonAvailable = new GameObject("ButtonAvailable");
		GameObject buttonCountDown = new GameObject("ButtonCountDown");
		tk2dTextMesh countDown = Text("CountDownText"), name = Text("BoostName"), namePurchased = Text("BoostNamePurchased"), description = Text("BoostShortDescription");
		tk2dUIProgressBar progress = new GameObject("ProgressBar").AddComponent<tk2dUIProgressBar>();
		// Pairs of private field name and value, set as a scene would. A name that BoostController
		// lacks makes GetField return null and SetValue throw.
		Inspector(panel, "buttonAvailable", buttonAvailable, "buttonCountDown", buttonCountDown, "countDownText", countDown, "boostName", name,
			"boostNamePurchased", namePurchased, "boostShortDescription", description, "progressBar", progress, "boostType", BoostType.TierBoost);
		// At index 0, the panel's Update runs before the queues' Update in each frame.
		scripts.Insert(0, panel);

		Action show = () =>
		{
			Console.WriteLine("  labels: \"{0}\" / \"{1}\" / \"{2}\"; countdown \"{3}\", progress {4:0.000}", name.text, namePurchased.text, description.text, countDown.text, progress.Value);
			Console.WriteLine("  buttons: purchase {0}, countdown {1}; gems {2}; level {3}", buttonAvailable.activeSelf, buttonCountDown.activeSelf, UserProfile.player.gems, Application.loadedLevelName ?? "(none)");
			foreach (PopupDataModel popup in PopupManager.openPopups)
			{ Console.WriteLine("  popup: {0} - {1} (price {2})", popup.title, popup.message, popup.price); }
		};

		Step("Init and one frame");
		panel.Init();
		Frames(1);
		show();
		Step("Press purchase");
		panel.OnClickPurchase();
		show();
		Step("Press confirm on the price popup");
		// Kept so the wait below ends once the server's answer changes the gems. If they never
		// change, all 100 frames run, about one second of sleeps.
		int gems = UserProfile.player.gems;
		// The newest popup is the price confirmation that OnClickPurchase just opened.
		LastPopup.action();
		Frames(100, () => UserProfile.player.gems != gems);
		Frames(1);
		show();
		if (LastPopup.title == "Not enough gems")
		{
			Step("Press Yes on \"Not enough gems\"");
			LastPopup.action();
			show();
		}
		// Dropping the panel and its popups leaves Transactions with only the two queues updating
		// and no popup open.
		scripts.Remove(panel);
		PopupManager.DestroyAllPopups();
	}

	static void Transactions()
	{
		foreach (bool authorize in new[] { false, true })
		{
			TransactionType type = authorize ? TransactionType.BuyEnergy : TransactionType.SkipResearch;
			Step((authorize ? "A transaction the player authorizes: " : "A transaction the player declines: ") + type);
			JsonObject data = new JsonObject();
			data.SetString("item", type.ToString());
			bool completed = false;
			TransactionManager.BeginTransaction(type, () => TransactionManager.GameServerRequest(type, "transaction", data,
				() => Console.WriteLine("  the game applies its local logic"), response => completed = true));
			// The player's choice is marked only once the transaction id has reached data, after
			// at most 100 frames of waiting.
			Frames(100, () => (string)data["transaction_id"] != null);
			TransactionManager.MarkTransactionAuthorized(type, authorize);
			// Thirty frames, about 0.3 seconds of sleeps, let the queues finish before the outcome
			// is printed.
			Frames(30);
			Console.WriteLine("  complete callback called: {0}; popups: {1}", completed, PopupManager.openPopups.Count);
			foreach (PopupDataModel popup in PopupManager.openPopups)
			{ Console.WriteLine("  popup: {0} - {1}", popup.title, popup.message); }
		}
		Singleton<TransactionManager>.instance.Reset();
	}

	static void BankHelper()
	{
		Step("Bank helper");
		// Filled by the GetASCitems callback and read by the PurchaseASC call, which gets a new
		// empty ItemData when the list was empty.
		ItemData item = null;
		Callback("GetCurrencyBalance", done => IxdalorBankHelper.GetCurrencyBalance(amount => done("balance " + amount)));
		Callback("GetASCitems", done => IxdalorBankHelper.GetASCitems((ok, items) =>
		{
			item = items.Count > 0 ? items[0] : null;
			done(ok + ", " + items.Count + " item(s)" + (item != null ? ", first " + item.itemId + " " + item.name : ""));
		}));
		Callback("PurchaseASC", done => IxdalorBankHelper.PurchaseASC(item ?? new ItemData(), ok => done(ok.ToString())));
		Callback("GiftASC", done => IxdalorBankHelper.GiftASC("WELCOME", ok => done(ok.ToString())));
		Callback("ContinueTransaction", done => IxdalorBankHelper.ContinueTransaction("transaction-1", ok => done(ok.ToString())));
	}

	static void NativeData()
	{
		Step("Native integer array");
		int[] values = { 3, 1, 4, 1, 5 };
		// Lays out a native Integer_Array by hand: five ints take 5 × 4 = 20 bytes, and the struct
		// holds their count and a pointer to them.
		IntPtr elements = Marshal.AllocHGlobal(values.Length * sizeof(int));
		IntPtr array = Marshal.AllocHGlobal(Marshal.SizeOf<Integer_Array>());
		Marshal.Copy(values, 0, elements, values.Length);
		Marshal.StructureToPtr(new Integer_Array { length = values.Length, elements = elements }, array, false);
		Console.WriteLine("  Integer_Array.Factory: [" + string.Join(", ", Integer_Array.Factory(array)) + "]");
		// Both blocks are freed only after Factory has returned and its result has been printed.
		Marshal.FreeHGlobal(array);
		Marshal.FreeHGlobal(elements);
	}

	static PopupDataModel LastPopup
	{
		// PopupManager appends, so the last entry is the newest. With no popup open, the index is
		// -1 and this throws.
		get { return PopupManager.openPopups[PopupManager.openPopups.Count - 1]; }
	}

	static void Step(string title)
	{
		Console.WriteLine();
		Console.WriteLine("== " + title);
	}

	static tk2dTextMesh Text(string name)
	{
		return new GameObject(name).AddComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// Sets serialized fields by name, as Unity does from the scene.
	/// </summary>
	static void Inspector(object script, params object[] fields)
	{
		// fields alternates names and values, so its length must be even. Names are found only
		// among non-public instance fields declared on the script's own type.
		for (int i = 0; i < fields.Length; i += 2)
		{ script.GetType().GetField((string)fields[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, fields[i + 1]); }
	}

	/// <summary>
	/// Runs up to count frames, 10 ms apart, calling each script's Update; stops early once until holds.
	/// </summary>
	static void Frames(int count, Func<bool> until = null)
	{
		// until is checked before each frame, so a condition that is already true runs no frame.
		// For example, Frames(100, c) sleeps at most 100 × 10 ms, about one second.
		for (int i = 0; i < count && (until == null || !until()); i++)
		{
			foreach (object script in scripts)
			{ script.GetType().GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, null); }
			Thread.Sleep(10);
		}
	}

	static void Callback(string call, Action<Action<string>> run)
	{
		string answer = null;
		// The answer is read as soon as run returns, so a callback made any later prints "no
		// callback".
		run(text => answer = text);
		Console.WriteLine("  {0}: {1}", call, answer ?? "no callback");
	}
}
