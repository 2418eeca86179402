/*
 * Plays scripted sessions on the home screen through Player.Run and cuts the printed transcript at
 * the "> show" and "> click" echoes, so that each assertion sees only one step's output.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The home screen through the host program.
/// </summary>
public class HomeTests
{
	[Fact]
	public void AModeChosenOnTheHomeScreenIsPlayedAndBackThenNoReturnsHome()
	{
		string output = Player.Run("wait 4; click main_page_modes_target_nomarl; wait 1; show; key escape; wait 1; show; key escape; wait 1; show; click quite_nobtn; wait 1; show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		// Four shows give five pieces. Piece 0 is everything before the first show, and piece n is
		// what the n-th show printed plus what followed it.
		Assert.Equal(5, steps.Length);
		Assert.Contains("[analytics] Mode {mode: ShootFruitsGame}", steps[0].Substring(steps[0].IndexOf("> click")));
		Assert.Contains("state: PlayingState", steps[1]);
		Assert.Contains("state: MainState", steps[2]);
		Assert.Contains("main_page_modes_target/main_page_modes_target_play: sprite", steps[2]);
		Assert.Contains("state: QuitState", steps[3]);
		Assert.Contains("state: MainState", steps[4]);
	}

	[Fact]
	public void TheArrowsStepThroughAllFourModes()
	{
		string output = Player.Run("wait 4; click main_page_right; click main_page_right; click main_page_right; click main_page_right; click main_page_left");
		// Starting at the first click leaves out any mode line printed before the arrows were
		// pressed.
		var modes = Regex.Matches(output.Substring(output.IndexOf("> click")), @"Mode \{mode: (\w+)\}").Select(match => match.Groups[1].Value);

		Assert.Equal("GameThree ShootFruitsGame JumpGame FlipGame JumpGame", string.Join(" ", modes));
	}
}
