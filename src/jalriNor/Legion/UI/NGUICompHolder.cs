using System.Collections.Generic;
using UnityEngine;
using jalriNor.Legion.Routers.Common;
using jalriNor.UI;
using jalriNor.Unity;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// One NGUI prefab of a state, instantiated from Resources by its name and placed by its root's
	/// UIAnchor (relativeOffset) and UIStretch (relativeSize).
	/// </summary>
	public class NGUICompHolder
	{
		private static Dictionary<GameObject, NGUICompHolder> holders = new Dictionary<GameObject, NGUICompHolder> ();

		public GameObject go;
		public AbsNGUIState state;

		static NGUICompHolder ()
		{
			UICamera.onClick += OnUIClick;
		}

		public NGUICompHolder (string prefabName, Vector2 relativeOffset, Vector2 relativeSize)
		{
			go = ResourcesProvider.Instantiate<GameObject> (prefabName);
			UIAnchor anchor = go.GetComponent<UIAnchor> ();
			if (anchor != null) {
				anchor.relativeOffset = relativeOffset;
			}
			UIStretch stretch = go.GetComponent<UIStretch> ();
			if (stretch != null) {
				stretch.relativeSize = relativeSize;
			}
			holders [go] = this;
		}

		/// <summary>
		/// A tap reaches the holder whose prefab holds the object (views made later included) and
		/// its state, when that state is shown; then every UI action listener.
		/// </summary>
		private static void OnUIClick (GameObject go)
		{
			if (!NGUIClick.sIsEnable) {
				return;
			}
			for (Transform t = go.transform; t != null; t = t.parent) {
				NGUICompHolder holder;
				if (holders.TryGetValue (t.gameObject, out holder)) {
					if (holder.state != null && holder.state.go.active) {
						holder.OnClick (go);
						holder.state.OnClick (go);
					}
					break;
				}
			}
			SingletonScript<UIActionHandler>.Instance.Handle (UIAction.Click, go.name, go);
		}

		public T GetComponent<T> (string path) where T : Component
		{
			return go.transform.Find (path).GetComponent<T> ();
		}

		public GameObject GetChild (string path)
		{
			return go.transform.Find (path).gameObject;
		}

		public virtual void Reset (params object[] messages)
		{
		}

		public virtual void Destroy ()
		{
			holders.Remove (go);
			Object.Destroy (go);
		}

		public virtual void OnClick (GameObject go)
		{
		}

		public virtual void OnDrag (GameObject go, Vector2 delta)
		{
		}

		public virtual void OnPress (GameObject go, bool pressed)
		{
		}

		public virtual void OnHover (GameObject go, bool isOver)
		{
		}
	}

	/// <summary>
	/// The NGUI root (with the UI camera), instantiated from its prefab and kept across scenes.
	/// </summary>
	public class NGUIRootHolder
	{
		public GameObject go;

		public NGUIRootHolder (string prefabName)
		{
			go = ResourcesProvider.Instantiate<GameObject> (prefabName);
			go.name = prefabName;
			Object.DontDestroyOnLoad (go);
		}

		/// <summary>
		/// Where the states' roots go.
		/// </summary>
		public Transform GetRootTransform ()
		{
			return go.transform;
		}
	}
}
