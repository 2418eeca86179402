/*
 * Drives the knife list and the slot machine through Player.Run on a fresh save. The transcript is
 * cut at each "> show" echo, so steps[n] holds what the n-th show printed.
 */
using System;
using Xunit;

/// <summary>
/// The knife list and the slot machine through the host program.
/// </summary>
public class KnifeTests
{
	[Fact]
	public void AKnifeBoughtForGoldIsPaidAndShownOwned()
	{
		string output = Player.Run("wait 4; click main_page_knife_yellow; wait 1; show; click KnifeInfo001/knife_buy/knife_buy; wait 1; show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("state: KnifeState", steps[1]);
		Assert.Contains("KnifeInfo000/knife_buy/knife_buy: sprite equipped", steps[1]);
		Assert.Contains("KnifeInfo001/knife_buy/knife_buy: sprite buy", steps[1]);
		Assert.Contains("KnifeInfo001/knife_buy/knife_buyinfo/knife_num_gold: label \"200\"", steps[1]);
		Assert.Contains("KnifeInfo003/knife_buy/knife_buy: sprite locked", steps[1]);
		// After the buy, the price label under KnifeInfo001 is gone, and the 200 gold shown before
		// has dropped to 0.
		Assert.Contains("KnifeInfo001/knife_buy/knife_buy: sprite owed", steps[2]);
		Assert.DoesNotContain("KnifeInfo001/knife_buy/knife_buyinfo", steps[2]);
		Assert.Contains("main_page_num_gold: label \"0\"", steps[2]);
	}

	[Fact]
	public void ASlotSpinPaysAndAfterTheRevealGivesANewKnife()
	{
		string output = Player.Run("wait 4; click main_page_knife_yellow; wait 1; click knife_slotbutton; wait 1; click slot_bgbutton; wait 1; show; "
			+ "wait 1.5; show; click main_page_back; wait 1; show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("[sound] slot", steps[0]);
		Assert.Contains("state: SlotState", steps[1]);
		// The spin leaves 100 of the 200 gold a fresh save shows. No knife icon is shown until the
		// 1.5 s wait.
		Assert.Contains("main_page_num_gold: label \"100\"", steps[1]);
		Assert.DoesNotContain("slot_knifeicon", steps[1]);
		// After the reveal the won knife_05 appears, and back on the list KnifeInfo004 has the
		// owed sprite.
		Assert.Contains("slot_knifeget/slot_knifeicon: sprite knife_05", steps[2]);
		Assert.Contains("state: KnifeState", steps[3]);
		Assert.Contains("KnifeInfo004/knife_buy/knife_buy: sprite owed", steps[3]);
	}
}
