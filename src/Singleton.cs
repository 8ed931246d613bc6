using UnityEngine;

/// <summary>
/// Instance is the one in the scene, or a new GameObject holding a T. The instance is kept across
/// scene loads, and a second copy destroys itself.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T> ();
				if (instance == null)
				{
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
			}
			return instance;
		}
	}

	protected virtual void Awake ()
	{
		if (instance == null)
		{
			instance = this as T;
		}
		else if (instance != this)
		{
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}
}
