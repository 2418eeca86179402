using System;
using System.Linq;
using Xunit;

/// <summary>
/// Slicing mode through the host program: a drop that cuts the first target, and one onto a bomb.
/// </summary>
public class GameThreeTests
{
	const string Start = "wait 4; click main_page_modes_fruit_play; wait 1; ";
	const string Drop = "touch down 360 600; touch up 360 600; wait 0.1; ";
	// Cuts whichever targets the round shows (a hit on a hidden one does nothing); the next round comes within 1.6 s.
	const string CutAll = Drop + "hit WsKnife Target0; hit WsKnife Target1; hit WsKnife Target2; hit WsKnife Target3; hit WsKnife Target4; wait 1.6; ";

	[Fact]
	public void ADropThatCutsTheFirstTargetScores()
	{
		string output = Player.Run(Start + Drop + "hit WsKnife Target0; wait 0.2; show");
		string shown = Player.LastShow(output);

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("[sound] fruit", output);
		Assert.Contains("state: PlayingState", shown);
		Assert.Contains("playing_score: label \"1\"", shown);
		Assert.Contains("playing_num_best: label \"1\"", shown);
	}

	[Fact]
	public void ADropOntoABombFails()
	{
		// From 5 successes a round may carry a bomb; on a fresh start the 8th round (8 points) has one.
		string rounds = string.Concat(Enumerable.Repeat(CutAll, 7));
		string output = Player.Run(Start + rounds + Drop + "hit WsKnife Bomb0; hit WsKnife Bomb1; hit WsKnife Bomb2; wait 1; show");
		string shown = Player.LastShow(output);

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("[sound] bomb", output);
		Assert.Contains("state: SaveMeState", shown);
		Assert.Contains("saveme_score: label \"8\"", shown);
	}
}
