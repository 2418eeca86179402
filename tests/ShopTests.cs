/*
 * Exercises the shop and the limited-time offer through Player.Run, reading each step's output
 * between "> show" echoes.
 */
using System;
using Xunit;

/// <summary>
/// The shop and the limited-time offer through the host program.
/// </summary>
public class ShopTests
{
	[Fact]
	public void AReportedPurchaseOfAGoldPackAddsItsGold()
	{
		// Pressing buy only reports an unpaid purchase. Gold changes once UnityHandler is sent
		// OnPurchaseSuccess 2, going from 200 to 900.
		string output = Player.Run("wait 4; click main_page_addbutton; wait 1; click shop_gem3/shop_buy/shop_buybutton; wait 1; show; send UnityHandler OnPurchaseSuccess 2; wait 1; show");
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("[platform] Purchase 2 unpaid", steps[0]);
		Assert.Contains("state: ShopState", steps[1]);
		Assert.Contains("main_page_num_gold: label \"200\"", steps[1]);
		Assert.Contains("main_page_num_gold: label \"900\"", steps[2]);
	}

	[Fact]
	public void TheOfferOpensOnTheFourthHomeVisit()
	{
		// Each visit backs out of the shop to home. Counting the first arrival, the third back is
		// the fourth home visit.
		string visit = "click main_page_addbutton; wait 1; key escape; wait 1; show; ";
		string output = Player.Run("wait 4; " + visit + visit + visit);
		string[] steps = output.Split("> show");

		Assert.DoesNotContain("[exception]", output);
		Assert.Contains("state: MainState", steps[2]);
		Assert.DoesNotContain("main_page_ltolabel", steps[2]);
		Assert.Contains("state: LtoState", steps[3]);
		Assert.Matches("special_time: label \"TIME LEFT:23:59:5\\d\"", steps[3]);
	}
}
