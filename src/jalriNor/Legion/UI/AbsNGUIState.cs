using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// A screen of NGUI panels: a root object holding the prefabs of its holders. Init runs once,
	/// when the state is made.
	/// </summary>
	public abstract class AbsNGUIState : IUIState
	{
		public GameObject go;
		public List<NGUICompHolder> compHolders = new List<NGUICompHolder> ();

		public AbsNGUIState ()
		{
			go = new GameObject (GetType ().Name);
			Init ();
		}

		public virtual void Init ()
		{
		}

		public virtual string Key ()
		{
			return GetType ().Name;
		}

		public virtual IUIState LastState { get; set; }

		public virtual void Reset (params object[] messages)
		{
		}

		/// <summary>
		/// Puts the holder's prefab under this state; taps inside it reach the holder and this state.
		/// </summary>
		public NGUICompHolder AddCompHolder (NGUICompHolder compHolder)
		{
			compHolder.state = this;
			compHolder.go.transform.parent = go.transform;
			compHolder.go.transform.localScale = Vector3.one;
			compHolders.Add (compHolder);
			return compHolder;
		}

		public virtual void Active (bool active)
		{
			go.active = active;
		}

		public virtual void Destroy ()
		{
			foreach (NGUICompHolder compHolder in compHolders) {
				compHolder.Destroy ();
			}
			Object.Destroy (go);
		}

		public virtual IEnumerator PushIn (IUIState state, params object[] messages)
		{
			Active (true);
			Reset (messages);
			yield break;
		}

		/// <summary>
		/// A dialog opened over this state leaves it shown.
		/// </summary>
		public virtual IEnumerator PushOut (IUIState state, params object[] messages)
		{
			if (!IsBeneath (state)) {
				Active (false);
			}
			yield break;
		}

		public virtual IEnumerator PopIn (IUIState state, params object[] messages)
		{
			Active (true);
			Reset (messages);
			yield break;
		}

		public virtual IEnumerator PopOut (IUIState state, params object[] messages)
		{
			if (!IsBeneath (state)) {
				Active (false);
			}
			yield break;
		}

		private bool IsBeneath (IUIState state)
		{
			return state is AbsNGUIDialogState && state.LastState == this;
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
	/// A full-screen state: entering it hides the state it replaces.
	/// </summary>
	public abstract class AbsNGUIPanelState : AbsNGUIState
	{
	}

	/// <summary>
	/// A state shown over the one beneath (its LastState), which stays shown while the dialog is.
	/// </summary>
	public abstract class AbsNGUIDialogState : AbsNGUIState
	{
		public override IEnumerator PopIn (IUIState state, params object[] messages)
		{
			Beneath (true);
			return base.PopIn (state, messages);
		}

		public override IEnumerator PushOut (IUIState state, params object[] messages)
		{
			Leave (state);
			yield break;
		}

		public override IEnumerator PopOut (IUIState state, params object[] messages)
		{
			Leave (state);
			yield break;
		}

		/// <summary>
		/// The dialog hides, and so does the state beneath unless it is the one entered.
		/// </summary>
		private void Leave (IUIState state)
		{
			Active (false);
			if (state != LastState) {
				Beneath (false);
			}
		}

		private void Beneath (bool active)
		{
			AbsNGUIState beneath = LastState as AbsNGUIState;
			if (beneath != null) {
				beneath.Active (active);
			}
		}
	}
}
