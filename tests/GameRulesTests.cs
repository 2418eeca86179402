/*
 * Checks the game's rules directly on GameData, GameContext and Daily: buying, level rewards, mode
 * lookup, task expressions and the daily streak. Counts are set by adding the difference from the
 * current count.
 */
using System;
using System.IO;
using jalriNor.Achievements;
using jalriNor.Excel;
using Xunit;

/// <summary>
/// The game's rules on a fresh store.
/// </summary>
public class GameRulesTests
{
	private static GameData Data { get { return GameData.Instance; } }

	private static int Count(string id)
	{
		return Data.GetItemInfo(id).count;
	}

	private static void SetCount(string id, int count)
	{
		// UpdateItemInfo adds to a count, so passing count - current sets it; for example, 99 with
		// 250 held passes -151.
		Data.UpdateItemInfo(id, count - Count(id));
	}

	[Fact]
	public void PurchasesFailShortOfGoldAndPayWhenThereIsEnough()
	{
		KnifeInfo knife = Data.GetKnifeInfo("Knife_02");
		int price = Data.GetItemInfo(knife.ID).price_count;

		// One short of the price fails and takes nothing.
		SetCount(GameData.ID_GOLD, price - 1);
		Assert.False(Data.BuyKnife(knife));
		Assert.False(knife.IsOwned());
		// 99 gold is below the 100 that SaveMe and BuyNewKnife each cost, as the later trace
		// shows.
		SetCount(GameData.ID_GOLD, 99);
		Assert.False(Data.SaveMe());
		Assert.Null(Data.BuyNewKnife());
		Assert.Equal(99, Count(GameData.ID_GOLD));

		// Trace: price + 200, then 200 after the knife, 100 after SaveMe and 0 after the draw.
		SetCount(GameData.ID_GOLD, price + 200);
		Assert.True(Data.BuyKnife(knife));
		Assert.True(knife.IsOwned());
		Assert.Equal(200, Count(GameData.ID_GOLD));
		Assert.True(Data.SaveMe());
		Assert.Equal(100, Count(GameData.ID_GOLD));
		KnifeInfo drawn = Data.BuyNewKnife();
		Assert.True(drawn.is_collection);
		Assert.Equal(0, Count(GameData.ID_GOLD));
		Assert.False(Data.ForceBuyNewKnife().IsOwned());
	}

	[Fact]
	public void LevelRewardIsGrantedOnce()
	{
		// Setting experience to the second row's threshold makes level 2 the one waiting for its
		// reward.
		SetCount(GameData.ID_EXP, Data.SelectAll<PlayerLevel>()[1].exp);
		PlayerLevel level = Data.GetRewardPlayerLevel();
		Assert.Equal(2, level.level);
		Assert.False(level.is_rewarded);

		int gold = Count(GameData.ID_GOLD);
		var granted = Data.RewardPlayerLevel(level);
		Assert.NotEmpty(granted);
		Assert.Equal(gold + granted[0].exchange_count, Count(GameData.ID_GOLD));
		// A second grant returns null and leaves the gold unchanged.
		Assert.Null(Data.RewardPlayerLevel(level));
		Assert.Equal(gold + granted[0].exchange_count, Count(GameData.ID_GOLD));
		Assert.True(Data.GetRewardPlayerLevel().is_rewarded);
	}

	[Fact]
	public void ModeLookupEndsWithTheTable()
	{
		var modes = Data.SelectAll<ModeInfo>();
		Assert.Same(modes[0], Data.GetModeInfo(0));
		// The last row's count works as an exclusive upper bound on the index: count - 1 still
		// finds that row and count returns null.
		Assert.Same(modes[modes.Count - 1], Data.GetModeInfo(modes[modes.Count - 1].count - 1));
		Assert.Null(Data.GetModeInfo(modes[modes.Count - 1].count));
	}

	[Fact]
	public void TaskExpressionComparesTheContextValueWithItsTarget()
	{
		// The key goes in gameContextKeys[0] and the target "3" in values[1].
		GameContextBoolExpression expression = GameContextBoolExpression.Get("DAILY_PLAY>=3");
		Assert.Equal("DAILY_PLAY", expression.gameContextKeys[0]);
		Assert.Equal("3", expression.values[1]);

		GameContext.Instance.daily_play = 2;
		Assert.False(expression.Value());
		GameContext.Instance.daily_play = 3;
		Assert.True(expression.Value());
		GameContext.Instance.DailyReset();
		Assert.Equal(0, (int)GameContext.Instance.GetValue("DAILY_PLAY"));
	}

	[Fact]
	public void ServerDaysOpenTheStreakContinueItAndRestartItAfterAMissedDay()
	{
		// A day is 86400 s. On the first server time day 0 opens; a minute later it is still open,
		// and once it is claimed the same day gives false.
		const long day = 24 * 60 * 60, first = 1700049600;
		Daily daily = new Daily();
		daily.ClearDailyStates();
		Assert.True(daily.FromServer(first));
		Assert.Equal(AbsDaily.DailyState.Available, daily.GetDailyState(0));
		Assert.True(daily.FromServer(first + 60));
		daily.RewardOne(0);
		Assert.False(daily.FromServer(first + 120));

		GameContext.Instance.daily_play = 4;
		// A server time one day later opens day 1 and resets daily_play to 0.
		Assert.True(daily.FromServer(first + day));
		Assert.Equal(AbsDaily.DailyState.Available, daily.GetDailyState(1));
		Assert.Equal(0, GameContext.Instance.daily_play);

		daily.RewardOne(1);
		// Day 2 is skipped, so the streak restarts at day 0 and day 1 is locked again.
		Assert.True(daily.FromServer(first + 3 * day));
		Assert.Equal(AbsDaily.DailyState.Available, daily.GetDailyState(0));
		Assert.Equal(AbsDaily.DailyState.Unavailable, daily.GetDailyState(1));
	}
}
