using UnityEngine;

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// Copies of the prefabs in Resources, by path.
	/// </summary>
	public static class ResourcesProvider
	{
		public static T Instantiate<T> (string path) where T : Object
		{
			return (T)Object.Instantiate (Resources.Load (path));
		}

		public static T InstantiateComponent<T> (string path) where T : Component
		{
			return Instantiate<GameObject> (path).GetComponent<T> ();
		}
	}
}
