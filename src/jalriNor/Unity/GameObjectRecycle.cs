using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.Unity
{
	/// <summary>
	/// A pool of inactive copies of one GameObject. Retain hands out a free copy (making one when
	/// all are in use); the caller activates it, and Release hides it and frees it again.
	/// </summary>
	public class GameObjectRecycle
	{
		public class GoRecycleItem
		{
			public GameObject go;
			internal bool inUse;

			public void Release ()
			{
				inUse = false;
				go.SetActiveRecursively (false);
			}
		}

		private GameObject prototype;
		private List<GoRecycleItem> items = new List<GoRecycleItem> ();

		/// <summary>
		/// The prototype is hidden and serves only as the original of the copies.
		/// </summary>
		public GameObjectRecycle (GameObject prototype, int count)
		{
			this.prototype = prototype;
			prototype.SetActiveRecursively (false);
			for (int i = 0; i < count; i++) {
				NewItem ();
			}
		}

		private GoRecycleItem NewItem ()
		{
			GameObject go = (GameObject)Object.Instantiate (prototype);
			go.name = prototype.name;
			go.SetActiveRecursively (false);
			GoRecycleItem item = new GoRecycleItem { go = go };
			items.Add (item);
			return item;
		}

		public GoRecycleItem Retain ()
		{
			GoRecycleItem item = items.Find (i => !i.inUse) ?? NewItem ();
			item.inUse = true;
			return item;
		}

		public void ReleaseAll ()
		{
			foreach (GoRecycleItem item in items) {
				item.Release ();
			}
		}
	}

	/// <summary>
	/// The pools of the game, by the name of their prototype.
	/// </summary>
	public class ObjectPoolProvider
	{
		private Dictionary<string, GameObjectRecycle> pools = new Dictionary<string, GameObjectRecycle> ();

		public GameObjectRecycle CreateRecyclePool (GameObject go, int count)
		{
			GameObjectRecycle pool = new GameObjectRecycle (go, count);
			pools [go.name] = pool;
			return pool;
		}

		public GameObjectRecycle GetRecyclePool (string name)
		{
			GameObjectRecycle pool;
			pools.TryGetValue (name, out pool);
			return pool;
		}
	}
}
