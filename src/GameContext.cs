using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using jalriNor.Cs;

/// <summary>
/// The game's keyed values: og_* (a round's) and os_* (a run's) are kept in memory only; st_*,
/// daily_* and default_* are kept across runs in PlayerPrefs. Every change raises the listeners of
/// its key.
/// </summary>
public class GameContext : Singleton<GameContext>
{
	public delegate void KvListener<T>(string key, T oldValue, T newValue, params object[] messages);

	/// <summary>
	/// The values kept across runs, with the value each starts at.
	/// </summary>
	private static readonly Dictionary<string, object> sPrefDefaults = new Dictionary<string, object> {
		{ "ST_MAX_SCORE_FLIP", 0 }, { "ST_MAX_SCORE_JUMP", 0 }, { "ST_MAX_SCORE_FRUITS_SHOOT", 0 }, { "ST_MAX_SCORE_FRUITS_SLICE", 0 },
		{ "DAILY_SCORE", 0 }, { "DAILY_PLAY", 0 }, { "DAILY_COMBO_FLIP", 0 }, { "DAILY_COMBO_FRUIT", 0 }, { "DAILY_COMBO_JUMP", 0 },
		{ "DAILY_COIN_COLLECT", 0 }, { "DAILY_VIDEO_WATCH", 0 },
		{ "DEFAULT_KNIFE_ID", "Knife_01" }, { "DEFAULT_GAME_INDEX", 0 },
	};

	private readonly Dictionary<string, object> values = new Dictionary<string, object>();
	private readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public int og_score { get { return Get<int>("og_score"); } set { SetKv("og_score", value); } }
	public int og_combo { get { return Get<int>("og_combo"); } set { SetKv("og_combo", value); } }
	public int og_success_count { get { return Get<int>("OG_SUCCESS_COUNT"); } set { SetKv("OG_SUCCESS_COUNT", value); } }
	public int og_upgrade_score { get { return Get<int>("og_upgrade_score"); } set { SetKv("og_upgrade_score", value); } }
	public int og_upgrade_score_tmp { get { return Get<int>("og_upgrade_score_tmp"); } set { SetKv("og_upgrade_score_tmp", value); } }
	public int og_upgrade_speed { get { return Get<int>("og_upgrade_speed"); } set { SetKv("og_upgrade_speed", value); } }
	public int og_upgrade_target_lower { get { return Get<int>("og_upgrade_target_lower"); } set { SetKv("og_upgrade_target_lower", value); } }
	public int og_upgrade_target_upper { get { return Get<int>("og_upgrade_target_upper"); } set { SetKv("og_upgrade_target_upper", value); } }
	public int os_failed_count { get { return Get<int>("os_failed_count"); } set { SetKv("os_failed_count", value); } }

	public int st_max_score_flip { get { return Get<int>("ST_MAX_SCORE_FLIP"); } set { SetKv("ST_MAX_SCORE_FLIP", value); } }
	public int st_max_score_jump { get { return Get<int>("ST_MAX_SCORE_JUMP"); } set { SetKv("ST_MAX_SCORE_JUMP", value); } }
	public int st_max_score_fruits_shoot { get { return Get<int>("ST_MAX_SCORE_FRUITS_SHOOT"); } set { SetKv("ST_MAX_SCORE_FRUITS_SHOOT", value); } }
	public int st_max_score_fruits_slice { get { return Get<int>("ST_MAX_SCORE_FRUITS_SLICE"); } set { SetKv("ST_MAX_SCORE_FRUITS_SLICE", value); } }

	public int daily_score { get { return Get<int>("DAILY_SCORE"); } set { SetKv("DAILY_SCORE", value); } }
	public int daily_play { get { return Get<int>("DAILY_PLAY"); } set { SetKv("DAILY_PLAY", value); } }
	public int daily_combo_flip { get { return Get<int>("DAILY_COMBO_FLIP"); } set { SetKv("DAILY_COMBO_FLIP", value); } }
	public int daily_combo_fruit { get { return Get<int>("DAILY_COMBO_FRUIT"); } set { SetKv("DAILY_COMBO_FRUIT", value); } }
	public int daily_combo_jump { get { return Get<int>("DAILY_COMBO_JUMP"); } set { SetKv("DAILY_COMBO_JUMP", value); } }
	public int daily_coin_collect { get { return Get<int>("DAILY_COIN_COLLECT"); } set { SetKv("DAILY_COIN_COLLECT", value); } }
	public int daily_video_watch { get { return Get<int>("DAILY_VIDEO_WATCH"); } set { SetKv("DAILY_VIDEO_WATCH", value); } }

	public string default_knife_id { get { return Get<string>("DEFAULT_KNIFE_ID"); } set { SetKv("DEFAULT_KNIFE_ID", value); } }
	public int default_game_index { get { return Get<int>("DEFAULT_GAME_INDEX"); } set { SetKv("DEFAULT_GAME_INDEX", value); } }

	/// <summary>
	/// The value of key: a kept value is read from PlayerPrefs the first time (its default when
	/// PlayerPrefs has none); any other value is null until it is set.
	/// </summary>
	public object GetValue(string key)
	{
		object value;
		if (!values.TryGetValue(key, out value)) {
			object def;
			if (sPrefDefaults.TryGetValue(key, out def)) {
				value = PlayerPrefs.HasKey(key) ? Convert.ChangeType(PlayerPrefs.GetString(key), def.GetType(), CultureInfo.InvariantCulture) : def;
				values[key] = value;
			}
		}
		return value;
	}

	private T Get<T>(string key)
	{
		object value = GetValue(key);
		return value == null ? default(T) : (T)value;
	}

	/// <summary>
	/// Sets key (saving it when it is kept across runs) and, when it changed, raises its
	/// listeners with the old and new value.
	/// </summary>
	public void SetKv<T>(string key, T value)
	{
		T oldValue = Get<T>(key);
		values[key] = value;
		if (sPrefDefaults.ContainsKey(key)) {
			SetKvPref(key, value);
		}
		Delegate listener;
		if (!Equals(oldValue, value) && listeners.TryGetValue(key, out listener) && listener != null) {
			((KvListener<T>)listener)(key, oldValue, value);
		}
	}

	public void RegisterKvListener<T>(string key, KvListener<T> handler)
	{
		Delegate listener;
		listeners.TryGetValue(key, out listener);
		listeners[key] = Delegate.Combine(listener, handler);
	}

	public void UnregisterKvListener<T>(string key, KvListener<T> handler)
	{
		Delegate listener;
		if (listeners.TryGetValue(key, out listener)) {
			listeners[key] = Delegate.Remove(listener, handler);
		}
	}

	/// <summary>
	/// A value kept across runs in PlayerPrefs; a missing one reads as defaultValue, or "" for a
	/// string with no default.
	/// </summary>
	public T GetKvPref<T>(string key, T defaultValue = default(T))
	{
		if (!PlayerPrefs.HasKey(key)) {
			return (defaultValue == null && typeof(T) == typeof(string)) ? (T)(object)string.Empty : defaultValue;
		}
		return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
	}

	public void SetKvPref<T>(string key, T value)
	{
		PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A new day: every daily_* value goes back to 0.
	/// </summary>
	public void DailyReset()
	{
		foreach (string key in sPrefDefaults.Keys) {
			if (key.StartsWith("DAILY_")) {
				SetKv(key, 0);
			}
		}
	}
}
