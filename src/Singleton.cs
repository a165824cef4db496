using UnityEngine;

/// <summary>
/// One component per type, added to a new GameObject the first time instance is read.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}
}
