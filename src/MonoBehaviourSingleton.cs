/*
 * Gives lazy access to one component of type T: the first read searches the scene and logs an
 * error if several exist.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Component
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				T[] objects = FindObjectsOfType(typeof(T)) as T[];

				if (objects.Length > 0)
				{
					_instance = objects[0];
				}
				if (objects.Length > 1)
				{
					Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");
				}
				// With no T found, a hidden, unsaved GameObject is created to carry a new T.
				if (_instance == null)
				{
					GameObject singleton = new GameObject();
					singleton.hideFlags = HideFlags.HideAndDontSave;
					_instance = singleton.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

}
