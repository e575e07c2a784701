/*
 * Generic singleton accessor for MonoBehaviours: Instance fetches the object through UnityHelper
 * on first use and caches it in a per-type static field.
 */
using UnityEngine;

public abstract class Service<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	
	#region Accesors...
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = UnityHelper.GetInstance<T>();
			}
			return instance;
		}
	}
	
	public static bool IsInstanced
	{
		// Reads only the cache, so it never triggers the lookup.
		get { return instance != null; }
	}
	#endregion
}
