using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartReachesTheHomeScreenWithTheShippedGold()
	{
		// Back on the loading screen, which has no screen before it, does nothing.
		string output = Player.Run("wait 0.5; show; key escape; wait 4; show");
		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("state: LoadingState", output);
		Assert.Contains("state: MainState", output);
		Assert.Contains("main_page_num_gold: label \"200\"", output);
	}
}
