using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind managers; Instance finds the scene's T on first use, and again
/// once the one it held is destroyed.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;
	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}
}
