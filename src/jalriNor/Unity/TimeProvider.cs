using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// Named countdown timers run by game time, and background timers (a key and a UTC end time) kept
/// across runs in PlayerPrefs.
/// </summary>
public class TimeProvider : SingletonScript<TimeProvider>
{
	/// <summary>
	/// The epoch of the server's time in seconds.
	/// </summary>
	public static readonly DateTime sFromTime = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	public const long sOneDaySeconds = 24 * 60 * 60;

	private const string BG_TIMER_PREF = "BG_TIMER_";

	public class Timer
	{
		public enum TimerEvent
		{
			OnUpdate,
			OnTimeUp
		}

		public float currentTime;
		public float targetTime;
		public bool isRunning;
		public event Action<TimerEvent> onTimerEvent;

		public void Start (float seconds)
		{
			currentTime = 0;
			targetTime = seconds;
			isRunning = true;
		}

		public void Stop ()
		{
			isRunning = false;
		}

		/// <summary>
		/// OnUpdate on every running frame; on the frame the time is reached, OnTimeUp once after it.
		/// </summary>
		public void Update (float deltaTime)
		{
			currentTime = Mathf.Min (currentTime + deltaTime, targetTime);
			bool timeUp = currentTime >= targetTime;
			if (timeUp) {
				isRunning = false;
			}
			if (onTimerEvent != null) {
				onTimerEvent (TimerEvent.OnUpdate);
				if (timeUp) {
					onTimerEvent (TimerEvent.OnTimeUp);
				}
			}
		}
	}

	public class BgTimer
	{
		public string key;
		public DateTime time;
	}

	private Dictionary<string, Timer> timers = new Dictionary<string, Timer> ();

	public Timer GetTimer (string name)
	{
		Timer timer;
		if (!timers.TryGetValue (name, out timer)) {
			timer = new Timer ();
			timers [name] = timer;
		}
		return timer;
	}

	void Update ()
	{
		foreach (Timer timer in new List<Timer> (timers.Values)) {
			if (timer.isRunning) {
				timer.Update (Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// The stored timer with this key, or null when there is none.
	/// </summary>
	public BgTimer GetBgTimer (string key)
	{
		string ticks = PlayerPrefs.GetString (BG_TIMER_PREF + key, string.Empty);
		if (string.IsNullOrEmpty (ticks)) {
			return null;
		}
		return new BgTimer { key = key, time = new DateTime (long.Parse (ticks), DateTimeKind.Utc) };
	}

	public void AddOrUpdateBgTimer (BgTimer timer)
	{
		PlayerPrefs.SetString (BG_TIMER_PREF + timer.key, timer.time.ToUniversalTime ().Ticks.ToString ());
		PlayerPrefs.Save ();
	}

	public void RemoveBgTimer (BgTimer timer)
	{
		if (timer == null) {
			return;
		}
		PlayerPrefs.DeleteKey (BG_TIMER_PREF + timer.key);
		PlayerPrefs.Save ();
	}
}
