/*
 * Sends the game's analytics events to FlurryAgent; every public method goes through Log, which
 * sends one event with a single string parameter.
 */
using System.Collections.Generic;
using jalriNor.Cs;

/// <summary>
/// The game's analytics events, each sent to FlurryAgent with one parameter.
/// </summary>
public class FlurryLogger : Singleton<FlurryLogger>
{
	private static void Log(string eventName, string key, object value)
	{
		// The value is turned into a string with ToString, so a score of 42 is sent as "42".
		FlurryAgent.LogEvent(eventName, new Dictionary<string, string> { { key, value.ToString() } });
	}

	public void Mode(string mode) { Log("Mode", "mode", mode); }
	public void Mode_1_Score(int score) { Log("Mode_1_Score", "score", score); }
	public void Mode_2_Score(int score) { Log("Mode_2_Score", "score", score); }
	public void Mode_3_Score(int score) { Log("Mode_3_Score", "score", score); }
	public void Player_Level(int level) { Log("Player_Level", "level", level); }
	public void Daily_Reward(string day) { Log("Daily_Reward", "day", day); }
	public void Daily_Task(string taskId) { Log("Daily_Task", "task", taskId); }
	public void Knife_Collection(string knifeId) { Log("Knife_Collection", "knife", knifeId); }
	/// <summary>
	/// Unlike the other events, the parameter key is the caller's where, so each place that spends
	/// gold gets its own key, with count as its value.
	/// </summary>
	public void gold_Consume(string where, int count) { Log("gold_Consume", where, count); }
	public void gold_Purchased(string pack) { Log("gold_Purchased", "pack", pack); }
	public void Main_Page_Btn(string button) { Log("Main_Page_Btn", "button", button); }
	/// <summary>
	/// The parameter is a fixed 1.
	/// </summary>
	public void Rate_Open() { Log("Rate_Open", "open", 1); }
}
