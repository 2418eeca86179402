using System;
using System.IO;
using Xunit;

/// <summary>
/// Flip mode through the host program: a flick that lands on the base, and a fall that is revived
/// with gold or a video, its offer ending after its own 10 s.
/// </summary>
public class FlipTests
{
	const string Start = "wait 4; click main_page_modes_flip_play; wait 1; ";
	// A flick of 864 pixels up flies 1.2 s (3 turns); the knife is upright on the base after 36 frames.
	const string Flick = "touch down 360 200; touch up 360 1064; ";
	const string Land = Flick + "wait 1.19; hit knife_01 FlipBaseItem; wait 0.6; ";

	[Fact]
	public void AKnifeThatLandsUprightScoresAndRaisesTheBest()
	{
		string output = Player.Run(Start + Land + "show");
		string shown = Player.LastShow(output);

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("[sound] cut_right", output);
		Assert.Contains("state: PlayingState", shown);
		// 1 for the landing and 2 for each of the two turns counted in flight.
		Assert.Contains("playing_score: label \"5\"", shown);
		Assert.Contains("playing_num_best: label \"5\"", shown);
	}

	[Fact]
	public void AMissThatTouchesTheBaseAgainFailsOnce()
	{
		string output = Player.Run(Start + Flick + "wait 0.9; hit knife_01 FlipBaseItem; wait 0.3; hit knife_01 FlipBaseItem; wait 2");

		Assert.DoesNotContain("[exception]", output);
		Assert.Equal(2, output.Split("[sound] cut_wrong").Length);
		Assert.Equal(2, output.Substring(output.IndexOf("> touch")).Split("[analytics] Mode {mode: FlipGame}").Length);
	}

	[Fact]
	public void AFallFromSixPointsOffersSaveMeAndGoldRevives()
	{
		string output = Player.Run(Start + Land + Flick + "wait 3; show; click saveme_save; wait 1; show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Equal(3, steps.Length);
		Assert.Contains("state: SaveMeState", steps[1]);
		Assert.Contains("[analytics] gold_Consume {SaveMe: 100}", steps[1]);
		Assert.Contains("state: PlayingState", steps[2]);
		Assert.Contains("main_page_num_gold: label \"100\"", steps[2]);
		Assert.DoesNotContain("playing_score: label \"0\"", steps[2]);
	}

	[Fact]
	public void AFinishedVideoRevivesWithoutGoldAndCountsTheView()
	{
		string data = Player.NewDataPath();
		string output = Player.Run(Start + Land + Flick + "wait 3; click video_btn; send UnityHandler UnityAdsFinish 0; wait 0.5; show; " + Land + "show", data);
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("state: PlayingState", steps[1]);
		Assert.Contains("main_page_num_gold: label \"200\"", steps[1]);
		Assert.Contains("playing_score: label \"11\"", steps[1]);
		Assert.Contains("playing_score: label \"16\"", steps[2]);
		Assert.Contains("TYPE_SAVEME\ti\t1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
	}

	[Fact]
	public void ASecondOfferLastsItsOwnTenSeconds()
	{
		string output = Player.Run(Start + Land + Flick + "wait 3; click saveme_save; wait 0.5; " + Flick + "wait 8; show; wait 4; show");
		string[] steps = output.Split("> show");

		Assert.Contains("state: SaveMeState", steps[1]);
		Assert.DoesNotContain("state: SaveMeState", steps[2]);
	}
}
