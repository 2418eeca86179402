using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI
{
	/// <summary>
	/// Shows a list with one view per item: copies of template (kept hidden) under GetTransform(),
	/// named by the item's type and index, e.g. "DailyRewardInfo000", and reused on later Resets.
	/// </summary>
	public abstract class AbsListAdapter<T> : MonoBehaviour
	{
		public GameObject template;
		public IList<T> Items;

		public T GetItem (int index)
		{
			return Items [index];
		}

		public abstract void ResetView (int index, GameObject view);

		public virtual Transform GetTransform ()
		{
			return transform;
		}

		/// <summary>
		/// Fills a view per item and hides the views left over from a longer list.
		/// </summary>
		public virtual void Reset ()
		{
			Transform parent = GetTransform ();
			int index = 0;
			for (; index < Items.Count; index++) {
				Transform view = parent.Find (ViewName (index));
				if (view == null) {
					view = ((GameObject)Instantiate (template)).transform;
					view.name = ViewName (index);
					view.parent = parent;
					view.localScale = Vector3.one;
				}
				view.gameObject.SetActiveRecursively (true);
				ResetView (index, view.gameObject);
			}
			for (Transform view; (view = parent.Find (ViewName (index))) != null; index++) {
				view.gameObject.SetActiveRecursively (false);
			}
		}

		private string ViewName (int index)
		{
			return typeof(T).Name + index.ToString ("000");
		}

		public TC GetChild<TC> (GameObject view, string path) where TC : Component
		{
			return view.transform.Find (path).GetComponent<TC> ();
		}
	}
}
