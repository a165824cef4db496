// Does Unity's part for the tests: inspector fields, frames, the console, and the game-server
// stand-in that SessionManager's setting points at.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Unity
{
	public static readonly StringWriter console = new StringWriter();
	public static readonly GameServer server;

	static Unity()
	{
		Console.SetOut(console);
		string url = GameServer.LoopbackUrl();
		server = new GameServer(url, Singleton<SessionManager>.instance.secret);
		Singleton<SessionManager>.instance.serverUrl = url;
	}

	/// <summary>
	/// Empties the console and drops what earlier tests left pending.
	/// </summary>
	public static void Start()
	{
		Singleton<TransactionManager>.instance.Reset();
		PopupManager.DestroyAllPopups();
		Ixdalor.BankDebit.pays = false;
		server.nonPremium = false;
		console.GetStringBuilder().Clear();
	}

	public static void Inspector(object script, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
		{ script.GetType().GetField((string)fields[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, fields[i + 1]); }
	}

	/// <summary>
	/// Runs up to count frames, 10 ms apart, of the queues and the given scripts until the condition
	/// holds.
	/// </summary>
	public static bool Frames(int count, Func<bool> until, params object[] scripts)
	{
		object[] all = scripts.Concat(new object[] { Singleton<NetworkQueue>.instance, Singleton<TransactionQueue>.instance }).ToArray();
		for (int i = 0; i < count && !until(); i++)
		{
			foreach (object script in all)
			{ script.GetType().GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, null); }
			Thread.Sleep(10);
		}
		return until();
	}
}
