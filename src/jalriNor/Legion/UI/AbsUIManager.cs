using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Unity;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// Keeps the states by key and moves between them: Next forward, Last back. While IsLocked
	/// neither moves.
	/// </summary>
	public class AbsUIManager<T> : SingletonScript<T>, IUIManager where T : AbsUIManager<T>
	{
		public Dictionary<string, IUIState> uiStates = new Dictionary<string, IUIState> ();

		public IUIState CurrentState { get; protected set; }

		public virtual bool IsLocked { get; set; }

		public override void Awake ()
		{
			base.Awake ();
			Singleton<DoodleLegion>.Instance.uiManager = this;
			Init ();
		}

		public virtual void Init ()
		{
		}

		public virtual void Update ()
		{
		}

		public virtual IUIState GetState (string key)
		{
			IUIState state;
			uiStates.TryGetValue (key, out state);
			return state;
		}

		/// <summary>
		/// Makes the state with this key current; back from it leads to the state it replaced.
		/// Entering the current state again only resets it.
		/// </summary>
		public virtual void Next (string key, params object[] messages)
		{
			if (IsLocked) {
				return;
			}
			IUIState state = GetState (key);
			IUIState last = CurrentState;
			if (state == last) {
				state.Reset (messages);
				return;
			}
			state.LastState = last;
			CurrentState = state;
			if (last != null) {
				StartCoroutine (last.PushOut (state, messages));
			}
			StartCoroutine (state.PushIn (last, messages));
		}

		/// <summary>
		/// Goes back to the state with this key, or to the current state's LastState.
		/// </summary>
		public virtual void Last (string key = null, params object[] messages)
		{
			if (IsLocked || CurrentState == null) {
				return;
			}
			IUIState last = CurrentState;
			IUIState state = key == null ? last.LastState : GetState (key);
			if (state == null || state == last) {
				return;
			}
			CurrentState = state;
			StartCoroutine (last.PopOut (state, messages));
			StartCoroutine (state.PopIn (last, messages));
		}
	}
}
