using UnityEngine;

/// <summary>
/// Instance is the scene's one, or a new GameObject holding it; either keeps itself across level
/// loads as it awakes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	
	private static T instance;
	
	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
				if(instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
	
	protected virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
