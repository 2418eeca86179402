using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Datas.Sqlites.Orm;

/// <summary>
/// The player's store: the shipped tables and the player's items and knives, in a SQLite file in
/// persistentDataPath. Rows are read once and kept; changes are written back with Update.
/// </summary>
public class GameData : Singleton<GameData>
{
	public const string ID_GOLD = "Item_Gold";
	public const string ID_EXP = "Item_Exp";
	private const int SLOT_PRICE = 100;
	private const int SAVEME_PRICE = 100;
	private const int DAILY_TASK_COUNT = 3;

	private static readonly Type[] sRecordTypes = {
		typeof(ItemInfo), typeof(KnifeInfo), typeof(KnifeLevel), typeof(PlayerLevel), typeof(Gold), typeof(ExchangeInfo),
		typeof(DailyRewardInfo), typeof(DailyTask), typeof(ModeInfo), typeof(SessionRewardInfo)
	};

	private readonly SqliteOrm orm;
	private readonly Dictionary<Type, IList> rows = new Dictionary<Type, IList>();

	public GameData()
	{
		orm = new SqliteOrm(Application.persistentDataPath + "/knife.db");
		orm.Load(new KnifeGenerator().GetVersion(), typeof(DbInfo), sRecordTypes, type => Resources.Load<TextAsset>("Data/" + type.Name).text);
	}

	/// <summary>
	/// Every row of T in table order; the same objects on each call.
	/// </summary>
	public List<T> SelectAll<T>() where T : new()
	{
		IList list;
		if (!rows.TryGetValue(typeof(T), out list)) {
			list = orm.SelectAll<T>();
			rows[typeof(T)] = list;
		}
		return (List<T>)list;
	}

	public void Update<T>(T record)
	{
		orm.Update(record);
	}

	#region Items
	public ItemInfo GetItemInfo(string id)
	{
		return SelectAll<ItemInfo>().Find(item => item.ID == id);
	}

	/// <summary>
	/// Adds count (negative to spend) to the item, saves it and posts it to the ItemInfo listeners.
	/// </summary>
	public void UpdateItemInfo(string id, int count)
	{
		ItemInfo itemInfo = GetItemInfo(id);
		itemInfo.count += count;
		Update(itemInfo);
		DoodleLegion.Instance.EventPost<ItemInfo>(itemInfo);
	}

	/// <summary>
	/// Takes price gold when there is that much; false otherwise.
	/// </summary>
	private bool Pay(int price)
	{
		if (GetItemInfo(ID_GOLD).count < price) {
			return false;
		}
		UpdateItemInfo(ID_GOLD, -price);
		return true;
	}

	/// <summary>
	/// A second chance costs 100 gold.
	/// </summary>
	public bool SaveMe()
	{
		return Pay(SAVEME_PRICE);
	}

	/// <summary>
	/// Grants each exchange's item and count.
	/// </summary>
	private List<ExchangeInfo> Grant(List<ExchangeInfo> exchangeInfos)
	{
		foreach (ExchangeInfo exchangeInfo in exchangeInfos) {
			UpdateItemInfo(exchangeInfo.exchange_id, exchangeInfo.exchange_count);
		}
		return exchangeInfos;
	}
	#endregion

	#region Knives
	public KnifeInfo Current_Knife_Info {
		get { return GetKnifeInfo(GameContext.Instance.default_knife_id); }
	}

	public KnifeInfo GetKnifeInfo(string id)
	{
		return SelectAll<KnifeInfo>().Find(knife => knife.ID == id);
	}

	/// <summary>
	/// Every knife by knife_order.
	/// </summary>
	public List<KnifeInfo> GetKnifeInfos()
	{
		List<KnifeInfo> knives = new List<KnifeInfo>(SelectAll<KnifeInfo>());
		knives.Sort((a, b) => a.knife_order.CompareTo(b.knife_order));
		return knives;
	}

	/// <summary>
	/// A knife is owned when its item's count is above 0; BuyKnife pays the item's price_count in
	/// gold and grants it.
	/// </summary>
	public bool BuyKnife(KnifeInfo knifeInfo)
	{
		if (!Pay(GetItemInfo(knifeInfo.ID).price_count)) {
			return false;
		}
		UpdateItemInfo(knifeInfo.ID, 1);
		return true;
	}

	/// <summary>
	/// The slot's collection: knives marked is_collection.
	/// </summary>
	private List<KnifeInfo> SlotKnives(bool unownedOnly)
	{
		return SelectAll<KnifeInfo>().FindAll(knife => knife.is_collection && !(unownedOnly && knife.IsOwned()));
	}

	public bool AllKnifeOwned()
	{
		return SlotKnives(true).Count == 0;
	}

	/// <summary>
	/// A slot spin: pays 100 gold (null when short) and draws a collection knife by weight, owned
	/// or not. The caller grants it.
	/// </summary>
	public KnifeInfo BuyNewKnife()
	{
		if (!Pay(SLOT_PRICE)) {
			return null;
		}
		return DrawByWeight(SlotKnives(false));
	}

	/// <summary>
	/// Draws an unowned collection knife by weight, without paying.
	/// </summary>
	public KnifeInfo ForceBuyNewKnife()
	{
		return DrawByWeight(SlotKnives(true));
	}

	private static KnifeInfo DrawByWeight(List<KnifeInfo> knives)
	{
		int total = 0;
		foreach (KnifeInfo knife in knives) {
			total += knife.weight;
		}
		int roll = UnityEngine.Random.Range(0, total);
		foreach (KnifeInfo knife in knives) {
			roll -= knife.weight;
			if (roll < 0) {
				return knife;
			}
		}
		return null;
	}

	/// <summary>
	/// The highest knife level not above level (the top one past the table).
	/// </summary>
	public KnifeLevel GetKnifeLevelByLevel(int level)
	{
		List<KnifeLevel> levels = SelectAll<KnifeLevel>();
		return levels.FindLast(row => row.level <= level) ?? levels[0];
	}

	/// <summary>
	/// The highest knife level whose exp is reached.
	/// </summary>
	public KnifeLevel GetKnifeLevelByExp(int exp)
	{
		List<KnifeLevel> levels = SelectAll<KnifeLevel>();
		return levels.FindLast(row => row.exp <= exp) ?? levels[0];
	}
	#endregion

	/// <summary>
	/// The mode row for a success count: the first whose count is above it; null past the table.
	/// </summary>
	public ModeInfo GetModeInfo(int successCount)
	{
		return SelectAll<ModeInfo>().Find(mode => successCount < mode.count);
	}

	#region Player levels
	/// <summary>
	/// The highest player level whose exp the exp item has reached.
	/// </summary>
	public PlayerLevel GetCurrentPlayerLevel()
	{
		int exp = GetItemInfo(ID_EXP).count;
		List<PlayerLevel> levels = SelectAll<PlayerLevel>();
		return levels.FindLast(row => row.exp <= exp) ?? levels[0];
	}

	/// <summary>
	/// The level after the current one; at the top, the current row itself.
	/// </summary>
	public PlayerLevel GetNextPlayerLevel()
	{
		List<PlayerLevel> levels = SelectAll<PlayerLevel>();
		int index = levels.IndexOf(GetCurrentPlayerLevel());
		return levels[Math.Min(index + 1, levels.Count - 1)];
	}

	/// <summary>
	/// The first level above the current one whose reward holds a knife; null when none.
	/// </summary>
	public PlayerLevel GetNextKnifePlayerLevel()
	{
		int current = GetCurrentPlayerLevel().level;
		return SelectAll<PlayerLevel>().Find(row => row.level > current && !string.IsNullOrEmpty(row.exchange_id)
			&& GetExchangeInfos(row.exchange_id).Exists(exchange => exchange.exchange_id.Contains("Knife")));
	}

	/// <summary>
	/// The lowest reached level whose reward is still due, else the current level.
	/// </summary>
	public PlayerLevel GetRewardPlayerLevel()
	{
		int exp = GetItemInfo(ID_EXP).count;
		return SelectAll<PlayerLevel>().Find(row => row.exp <= exp && !row.is_rewarded && !string.IsNullOrEmpty(row.exchange_id))
			?? GetCurrentPlayerLevel();
	}

	/// <summary>
	/// Grants the level's exchanges once and marks it rewarded; null when already rewarded.
	/// </summary>
	public List<ExchangeInfo> RewardPlayerLevel(PlayerLevel playerLevel)
	{
		if (playerLevel.is_rewarded) {
			return null;
		}
		playerLevel.is_rewarded = true;
		Update(playerLevel);
		return Grant(GetExchangeInfos(playerLevel.exchange_id));
	}
	#endregion

	#region Exchanges and daily rewards
	/// <summary>
	/// The exchange rows of a reward key, in table order.
	/// </summary>
	public List<ExchangeInfo> GetExchangeInfos(string key)
	{
		return SelectAll<ExchangeInfo>().FindAll(exchange => exchange.key == key);
	}

	/// <summary>
	/// The rewards of id; a first reward the player owns, not given in this daily cycle
	/// (TMP_DAILY_REWARD), is swapped for the first reward of option.
	/// </summary>
	public List<ExchangeInfo> GetRewardExchangeInfos(string id, string option)
	{
		List<ExchangeInfo> exchangeInfos = GetExchangeInfos(id);
		if (exchangeInfos[0].IsOwned() && !GameContext.Instance.GetKvPref<string>("TMP_DAILY_REWARD").Contains(exchangeInfos[0].exchange_id)) {
			exchangeInfos[0] = GetExchangeInfos(option)[0];
		}
		return exchangeInfos;
	}

	public List<DailyRewardInfo> GetDailyRewardInfos()
	{
		return SelectAll<DailyRewardInfo>();
	}

	public DailyRewardInfo GetDailyRewardInfo(int dayIndex)
	{
		return SelectAll<DailyRewardInfo>()[dayIndex];
	}

	/// <summary>
	/// Grants a day's rewards; a knife given is noted in TMP_DAILY_REWARD so the day keeps
	/// showing it.
	/// </summary>
	public void RewardDaily(int dayIndex)
	{
		DailyRewardInfo dailyRewardInfo = GetDailyRewardInfo(dayIndex);
		foreach (ExchangeInfo exchangeInfo in Grant(GetRewardExchangeInfos(dailyRewardInfo.id, dailyRewardInfo.reward_option))) {
			if (exchangeInfo.exchange_id.Contains("Knife")) {
				GameContext.Instance.SetKvPref("TMP_DAILY_REWARD", GameContext.Instance.GetKvPref<string>("TMP_DAILY_REWARD") + exchangeInfo.exchange_id + ",");
			}
		}
	}
	#endregion

	#region Daily tasks
	/// <summary>
	/// Today's tasks, one of each type up to three, drawn when TMP_DAILY_TASK is empty (a new day)
	/// and kept there as their ids.
	/// </summary>
	public List<DailyTask> GetRandomDailyTasks()
	{
		List<DailyTask> all = SelectAll<DailyTask>();
		string ids = GameContext.Instance.GetKvPref<string>("TMP_DAILY_TASK");
		if (ids.Length == 0) {
			List<DailyTask> picked = new List<DailyTask>();
			List<DailyTask> left = new List<DailyTask>(all);
			while (picked.Count < DAILY_TASK_COUNT && left.Count > 0) {
				DailyTask task = left[UnityEngine.Random.Range(0, left.Count)];
				picked.Add(task);
				left.RemoveAll(other => other.type == task.type);
				task.is_rewarded = false;
				Update(task);
				ids += task.id + ",";
			}
			GameContext.Instance.SetKvPref("TMP_DAILY_TASK", ids);
		}
		List<string> today = new List<string>(ids.Split(','));
		List<DailyTask> tasks = all.FindAll(task => today.Contains(task.id));
		foreach (DailyTask task in tasks) {
			if (task.expression == null) {
				task.Init();
			}
		}
		return tasks;
	}

	/// <summary>
	/// The first of today's tasks not yet rewarded, else the last one.
	/// </summary>
	public DailyTask GetNextDailyTask()
	{
		List<DailyTask> tasks = GetRandomDailyTasks();
		return tasks.Find(task => !task.is_rewarded) ?? tasks[tasks.Count - 1];
	}

	public int GetDailyTaskRewarded()
	{
		return GetRandomDailyTasks().FindAll(task => task.is_rewarded).Count;
	}

	/// <summary>
	/// True when the next task is done and its reward not yet taken.
	/// </summary>
	public bool IsTaskAvailable()
	{
		DailyTask task = GetNextDailyTask();
		return !task.is_rewarded && task.expression.Value();
	}

	/// <summary>
	/// Grants a done task's exchanges once; null when it is not done or already rewarded.
	/// </summary>
	public List<ExchangeInfo> RewardDailyTask(DailyTask task)
	{
		if (task.is_rewarded || !task.expression.Value()) {
			return null;
		}
		task.is_rewarded = true;
		Update(task);
		return Grant(GetExchangeInfos(task.exchange_id));
	}
	#endregion
}
