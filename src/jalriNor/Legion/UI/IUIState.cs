using System.Collections;

namespace jalriNor.Legion.UI
{
	/// <summary>
	/// A screen. The transitions get the other state of the move: PushIn and PopIn the state left,
	/// PushOut and PopOut the state entered.
	/// </summary>
	public interface IUIState
	{
		string Key ();

		/// <summary>
		/// Where back goes from this state.
		/// </summary>
		IUIState LastState { get; set; }

		void Reset (params object[] messages);

		IEnumerator PushIn (IUIState state, params object[] messages);

		IEnumerator PushOut (IUIState state, params object[] messages);

		IEnumerator PopIn (IUIState state, params object[] messages);

		IEnumerator PopOut (IUIState state, params object[] messages);
	}

	/// <summary>
	/// What DoodleLegion needs of the UI manager.
	/// </summary>
	public interface IUIManager
	{
		IUIState CurrentState { get; }

		void Next (string key, params object[] messages);

		void Last (string key = null, params object[] messages);
	}
}
