/*
 * Sends log calls to Unity's Debug. Debug and Info both format their arguments with string.Format
 * and log the result the same way. Warning and Error pass their message straight through.
 */
using UnityEngine;

public static class Log
{
	public static void Debug(string format, params object[] args)
	{
		UnityEngine.Debug.Log(string.Format(format, args));
	}

	public static void Info(string format, params object[] args)
	{
		UnityEngine.Debug.Log(string.Format(format, args));
	}

	public static void Warning(object message, Object context)
	{
		UnityEngine.Debug.LogWarning(message, context);
	}

	public static void Error(object message)
	{
		UnityEngine.Debug.LogError(message);
	}
}
