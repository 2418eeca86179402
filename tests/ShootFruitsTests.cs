using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Throwing mode through the host program: a throw that cuts a fruit scores and gives the next throw.
/// </summary>
public class ShootFruitsTests
{
	const string Start = "wait 4; click main_page_modes_target_play; wait 1; ";
	// A drag of 700 pixels up throws the knife from its base past the fruits and off the top in under a second.
	const string Throw = "touch down 360 300; touch up 360 1000; ";

	[Fact]
	public void AThrowThatCutsAFruitScoresAndGivesTheNextThrow()
	{
		string output = Player.Run(Start + Throw + "wait 0.1; hit knife_01 Fruit; wait 1; show; " + Throw);
		string shown = Player.LastShow(output);

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("[sound] fruit", output);
		Assert.Contains("state: PlayingState", shown);
		Assert.Contains("playing_score: label \"1\"", shown);
		Assert.Contains("playing_num_best: label \"1\"", shown);
		// The knife is back on its base after flying off: the second drag throws again.
		Assert.Equal(2, Regex.Matches(output, @"\[sound\] flip").Count);
	}
}
