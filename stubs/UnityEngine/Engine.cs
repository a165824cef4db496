// Stand-in for the Unity engine: only the members that the game's scripts call. There is no scene,
// renderer or player loop; whoever hosts the scripts creates the objects and calls Update.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		List<MonoBehaviour> components = new List<MonoBehaviour>();

		public GameObject(string name)
		{
			this.name = name;
		}

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}
	}

	public class MonoBehaviour : Object
	{
		public GameObject gameObject { get; internal set; }

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Writes to the console, as the editor's console would show it.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message, Object context)
		{
			Console.WriteLine("Warning: " + message + (context != null ? " (" + context.name + ")" : ""));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	/// <summary>
	/// Loads from the Resources folder beside the program, the path given without its extension.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0])) as T;
		}
	}
}
