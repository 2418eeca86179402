using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// Runs delayed actions and per-frame actions, and lends plain classes its StartCoroutine.
/// </summary>
public class Handler : SingletonScript<Handler>
{
	private class Delay
	{
		public Action action;
		public float time;
		public bool realTime;
	}

	private List<Delay> delays = new List<Delay> ();
	private List<Action> updateActions = new List<Action> ();

	/// <summary>
	/// Runs action once, after seconds of game time (of real time when realTime is set).
	/// </summary>
	public void HandleDelay (Action action, float seconds, bool realTime = false)
	{
		delays.Add (new Delay { action = action, realTime = realTime, time = (realTime ? Time.realtimeSinceStartup : Time.time) + seconds });
	}

	public void AddUpdateAction (Action action)
	{
		updateActions.Add (action);
	}

	public void RemoveUpdateAction (Action action)
	{
		updateActions.Remove (action);
	}

	void Update ()
	{
		// Copies, because an action may add or remove actions.
		foreach (Delay delay in delays.ToArray ()) {
			if ((delay.realTime ? Time.realtimeSinceStartup : Time.time) >= delay.time) {
				delays.Remove (delay);
				delay.action ();
			}
		}
		foreach (Action action in updateActions.ToArray ()) {
			action ();
		}
	}
}
