/*
 * Tests jalriNor code directly, without the host program. SqliteOrm loads CSV rows per data
 * version into a SQLite file, and AbsDaily keeps per-day reward states that a later instance reads
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalriNor.Achievements;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using Xunit;

/// <summary>
/// The Upgrade columns name and w take the CSV values on a version change. The plain column count
/// keeps the stored value, and Ignore members are not loaded, so note stays null.
/// </summary>
public class StoreRow
{
    [Column(IsPrimaryKey = true)] public string id;
    [Column(Upgrade = true)] public string name;
    [Column(Upgrade = true)] public float w;
    public int count;
    [Column(Ignore = true)] public string note;
    [Column(Ignore = true)] public string DataId { get { return id; } set { id = value; } }
}

public class StoreVersion
{
    [Column(IsPrimaryKey = true)] public string key;
    public string value;
}

public class StoreTests
{
    static string NewDb() => Path.Combine(Path.GetTempPath(), "orm" + Guid.NewGuid().ToString("N"), "data.db");

    /// <summary>
    /// CSV text is supplied only for StoreRow; any other type asked for gets null.
    /// </summary>
    static void Load(SqliteOrm orm, int version, string csv) =>
        orm.Load(version, typeof(StoreVersion), new[] { typeof(StoreRow) }, t => t == typeof(StoreRow) ? csv : null);

    [Fact]
    public void LoadsShippedRowsOnceAndUpdatesByKey()
    {
        SqliteOrm orm = new SqliteOrm(NewDb());
        // The CRLF lines and the quoted field with a comma and doubled quotes parse to A, "one".
        Load(orm, 1, "id,name,w,count\r\na,\"A, \"\"one\"\"\",1.5,2\r\nb,B,2,0\r\n");
        List<StoreRow> rows = orm.SelectAll<StoreRow>();
        Assert.Equal(new[] { "a", "b" }, rows.Select(r => r.id));
        Assert.Equal("A, \"one\"", rows[0].name);
        Assert.Equal(1.5f, rows[0].w);
        Assert.Equal(2, rows[0].count);
        Assert.Null(rows[0].note);

        rows[1].count = 9;
        orm.Update(rows[1]);
        // Reloading the same version 1 neither adds row c nor overwrites a, and the updated count
        // 9 on b survives.
        Load(orm, 1, "id,name,w,count\na,Changed,0,0\nc,C,3,0");
        rows = orm.SelectAll<StoreRow>();
        Assert.Equal(new[] { "a", "b" }, rows.Select(r => r.id));
        Assert.Equal("A, \"one\"", rows[0].name);
        Assert.Equal(9, rows[1].count);
    }

    [Fact]
    public void VersionChangeUpgradesShippedColumnsAndKeepsPlayers()
    {
        string db = NewDb();
        SqliteOrm orm = new SqliteOrm(db);
        Load(orm, 1, "id,name,w,count\na,A,1,0\nb,B,2,0");
        orm.Update(new StoreRow { id = "a", name = "A", w = 1, count = 5 });

        // A new SqliteOrm on the same file; version 2 brings the upgrade.
        orm = new SqliteOrm(db);
        Load(orm, 2, "id,name,w,count\na,A2,1.25,0\nb,B2,2,0\nc,C,3,4");
        List<StoreRow> rows = orm.SelectAll<StoreRow>();
        Assert.Equal(new[] { "a", "b", "c" }, rows.Select(r => r.id));
        Assert.Equal(new[] { "A2", "B2", "C" }, rows.Select(r => r.name));
        Assert.Equal(1.25f, rows[0].w);
        // a keeps the player's 5 over the CSV's 0, and the new row c takes the CSV's 4.
        Assert.Equal(new[] { 5, 0, 4 }, rows.Select(r => r.count));
    }
}

public class DailyTests
{
    class TestDaily : AbsDaily
    {
        public List<int> rewarded = new List<int>();
        public override int GetDayCount() => 7;
        public override void OnReward(int dayIndex) => rewarded.Add(dayIndex);
    }

    [Fact]
    public void RewardOnlyAvailableDaysOnceAndKeepStates()
    {
        TestDaily daily = new TestDaily();
        // States persist across instances, as the checks on again show, so clearing first gives a
        // known start, where -1 means no day rewarded.
        daily.ClearDailyStates();
        Assert.Equal(-1, daily.GetLastRewardedDay());
        // Day 0 is not yet Available, so nothing is rewarded.
        daily.RewardOne(0);
        Assert.Empty(daily.rewarded);

        daily.SetDailyState(0, AbsDaily.DailyState.Available);
        daily.SetDailyState(1, AbsDaily.DailyState.Available);
        daily.RewardOne(0);
        // The second call rewards nothing because day 0 is now Rewarded.
        daily.RewardOne(0);
        Assert.Equal(new[] { 0 }, daily.rewarded);

        TestDaily again = new TestDaily();
        Assert.Equal(AbsDaily.DailyState.Rewarded, again.GetDailyState(0));
        // Day 1 is still Available, so one day remains.
        Assert.Equal(1, again.GetAvailableDayCount());
        Assert.Equal(0, again.GetLastRewardedDay());

        DateTime day = new DateTime(2020, 5, 6);
        Assert.Equal(day, again.GetLastDateTime(day));
        // A date set through one instance is read back through the other.
        again.SetLastDateTime(day.AddDays(1));
        Assert.Equal(day.AddDays(1), daily.GetLastDateTime(day));
    }
}
