using Xunit;

/// <summary>
/// Jump mode through the host program: a throw from the base that sticks on the first board.
/// </summary>
public class JumpTests
{
	const string Start = "wait 4; click main_page_modes_jump_play; wait 1; ";
	// The knife reaches the aimed point 0.3 s (9 frames) after the throw, nearly upright. The pool's
	// boards are JumpBoard#0, #1, ... in the order they come.
	const string First = "touch down 200 200; touch up 515 625; wait 0.29; hit knife_01 JumpBoard#0; wait 1; ";
	const string Second = "touch down 200 200; touch up 218 574; wait 0.29; hit knife_01 JumpBoard#1; wait 1; ";

	[Fact]
	public void AJumpOntoTheFirstBoardScoresAndTheKnifeJumpsOnFromThere()
	{
		// Contacts of things that are not knives leave the board as it is.
		string output = Player.Run(Start + "hit Wall_Gray_01 JumpBoard#0; hit BaseItem JumpBoard#0; " + First + "show; " + Second + "show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.DoesNotContain("\n! ", output);
		Assert.Contains("[sound] cut_right", steps[1]);
		Assert.Contains("state: PlayingState", steps[1]);
		Assert.Contains("playing_score: label \"1\"", steps[1]);
		Assert.Contains("playing_num_best: label \"1\"", steps[1]);
		// The knife was put on the board and a new board came above it.
		Assert.Contains("playing_score: label \"2\"", steps[2]);
	}
}
