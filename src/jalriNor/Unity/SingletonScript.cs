using UnityEngine;

namespace jalriNor.Unity
{
	/// <summary>
	/// A MonoBehaviour singleton. Instance is the T already in the scene, or a new GameObject named
	/// after T carrying one; either way it survives scene loads.
	/// </summary>
	public class SingletonScript<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = (T)Object.FindObjectOfType (typeof(T));
					if (instance == null) {
						instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					}
				}
				return instance;
			}
		}

		public virtual void Awake ()
		{
			instance = this as T;
			DontDestroyOnLoad (gameObject);
		}
	}
}
