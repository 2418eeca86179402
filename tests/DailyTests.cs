/*
 * Drives the player with "; "-separated commands and checks the text that each "show" prints.
 * Splitting the output on the echoed "> show" puts the printout of the N-th show at the start of
 * steps[N]; steps[0] holds what came before the first one. The first test claims day 1 from the
 * daily panel, and the second claims a daily task that five rounds of play have completed.
 */
using System;
using Xunit;

/// <summary>
/// Daily rewards and daily tasks through the host program.
/// </summary>
public class DailyRewardTests
{
	/// <summary>
	/// A touch pressed and released 400 pixels lower on screen, then 4 s of frames; five of these
	/// bring the task's count to 5/5.
	/// </summary>
	const string Flip = "touch down 360 300; touch up 360 700; wait 4; ";

	[Fact]
	public void TheFirstDaysRewardIsClaimedFromTheDailyPanel()
	{
		// The server time must arrive before the gift button is clicked, because the daily panel's
		// day states are set from it.
		string output = Player.Run("wait 3; send UnityHandler OnGetServerTime 1700049600; wait 1; click main_page_gift_blue; wait 1; show; "
			+ "click DailyRewardInfo000/dailyreward_today/dailyreward_today; wait 1; show; click collect_ok; wait 1; show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("state: DailyState", steps[1]);
		Assert.Contains("DailyRewardInfo000/dailyreward_today/dailyreward_title: label \"Day 1\"", steps[1]);
		Assert.Contains("DailyRewardInfo001/dailyreward_tomorrow/dailyreward_title: label \"Day 2\"", steps[1]);
		Assert.Contains("state: CollectState", steps[2]);
		Assert.Contains("collect_title: label \"Daily Rewards\"", steps[2]);
		Assert.Contains("collect_gift0/collect_num: label \"20\"", steps[2]);
		Assert.Contains("DailyRewardInfo000/dailyreward_yestoday: UIWidget", steps[3]);
		// 220 is the 200 gold from before plus the 20 collected.
		Assert.Contains("main_page_num_gold: label \"220\"", steps[3]);
	}

	[Fact]
	public void ADailyTaskCompletedByPlayIsClaimedOnce()
	{
		string output = Player.Run("wait 3; click start; wait 1; " + Flip + Flip + Flip + Flip + Flip + "key escape; wait 2; show; "
			+ "click main_page_slot_yellow; wait 1; show; click task_get2; wait 1; show; click collect_ok; wait 1; click task_get2; wait 1; show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("state: MainState", steps[1]);
		Assert.DoesNotContain("main_page_slot_blue", steps[1]);
		Assert.Contains("task_title: label \"DAILY TASKS ([ffff00]1/3[-])\"", steps[2]);
		Assert.Contains("task_detail: label \"Play 5 games\"", steps[2]);
		Assert.Contains("task_task/task_progress/task_count: label \"5/5\"", steps[2]);
		Assert.Contains("task_get2: sprite equipped", steps[2]);
		Assert.Contains("collect_title: label \"Daily Task\"", steps[3]);
		Assert.Contains("collect_gift0/collect_num: label \"50\"", steps[3]);
		Assert.Contains("state: TaskState", steps[4]);
		Assert.Contains("task_title: label \"DAILY TASKS ([ffff00]2/3[-])\"", steps[4]);
		// Gold is still 250, 200 plus a single 50, so clicking task_get2 a second time paid
		// nothing.
		Assert.Contains("main_page_num_gold: label \"250\"", steps[4]);
	}
}
