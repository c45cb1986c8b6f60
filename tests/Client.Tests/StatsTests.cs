/*
 * Tests for the profile stats page and other profile widgets. Each test spawns components at scene
 * paths in the engine host, seeds data such as sessions in the database or an account in the
 * application data manager, and runs frames with Step or StepSeconds. It then reads back labels,
 * transforms, stored values or the log. The stats tests share OpenStats, which signs in the
 * account that AddSessions writes for, so sessions must be added before OpenStats builds the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StatsTests : WorldTest
{
    /// <summary>
    /// Expected month captions, indexed by month number minus one; the axis and month-marker
    /// assertions look labels up here.
    /// </summary>
    static readonly string[] Months = { "JAN", "FEB", "MARCH", "APRIL", "MAY", "JUNE", "JULY", "AUG", "SEPT", "OCT", "NOV", "DEC" };

    /// <summary>
    /// Spawns a game object at the path with a T attached and returns that component, so one call
    /// both creates the object and gives the test a typed handle.
    /// </summary>
    static T Add<T>(string path) where T : Component
    {
        return EngineHost.Spawn(path, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Builds a pair with the count label at index 0 and the hours label at index 1, the order the
    /// assertions below rely on.
    /// </summary>
    static UILabel[] CountAndHours(string name)
    {
        return new[] { Add<UILabel>("Profile/Stats/" + name + "Count"), Add<UILabel>("Profile/Stats/" + name + "Hours") };
    }

    /// <summary>
    /// Turns a label array into its texts so a whole row can be compared in one Assert.Equal.
    /// </summary>
    static string[] Texts(UILabel[] labels)
    {
        return labels.Select(l => l.text).ToArray();
    }

    /// <summary>
    /// The Profile scene's stats page for a signed-in player, practice graph chosen, after its first frame.
    /// </summary>
    static StatsManager OpenStats()
    {
        // Signs in the same account that AddSessions writes for, so seeded sessions are the ones
        // the page counts.
        ApplicationDataManager.instance.SetCreatedAccount("ann", "ann@example.com", "Ann", "Lee", 7);
        StatsManager stats = Add<StatsManager>("Profile/Stats");
        // The manager's axis, background and row-label templates need these components before it
        // can copy and fill them; the row label's SetRowLabel points at the UILabel on the same
        // object.
        stats.xAxisLabel.AddComponent<UILabel>();
        stats.xAxisBG.AddComponent<UISprite>();
        stats.lineLabel.AddComponent<SetRowLabel>().label = stats.lineLabel.AddComponent<UILabel>();
        stats.practiceLabel = CountAndHours("Practice");
        stats.challengeLabels = CountAndHours("Challenge");
        stats.overallLabels = CountAndHours("Overall");
        stats.practiceToggle.value = true;
        // Provides ToggleStatsView.Instance, which the tests use to switch between week and month
        // axes.
        Add<ToggleStatsView>("Profile/StatsViewButton");
        // One frame lets the page build its labels, axes and points before any assertion reads
        // them.
        EngineHost.Step();
        return stats;
    }

    /// <summary>
    /// Spawned axis objects named after their template, in x order.
    /// </summary>
    static List<Transform> Spawned(StatsManager stats, string template)
    {
        // Instantiated copies carry the template name plus "(Clone)"; sorting by x makes index 0
        // the leftmost axis item.
        return stats.spawnParent.Cast<Transform>().Where(t => t.name == template + "(Clone)").OrderBy(t => t.localPosition.x).ToList();
    }

    static List<Transform> Points(StatsManager stats)
    {
        // Only active point clones count, so hidden points never inflate the count.
        return stats.graph.transform.Cast<Transform>().Where(t => t.name == "point(Clone)" && t.gameObject.activeSelf).OrderBy(t => t.localPosition.x).ToList();
    }

    /// <summary>
    /// Session i goes on the day i + 1 days before today at 09:00. For example, (1, 7200, 0, 5400)
    /// puts 7200 s yesterday, 0 s two days ago and 5400 s three days ago.
    /// </summary>
    static void AddSessions(int activity, params int[] seconds)
    {
        for (int i = 0; i < seconds.Length; i++)
            DBManager.Instance().AddSession("ann", activity, DateTime.Today.AddDays(-1 - i).AddHours(9), seconds[i]);
    }

    [Fact]
    public void Job24_Stats_CountsHoursWeekAndMonthAxesAndPoints()
    {
        // Practice totals 12600 s, which is 3.5 h and shows as "3". The zero-length session still
        // counts as a session and as a point.
        AddSessions(1, 7200, 0, 5400);
        AddSessions(2, 3600);
        AddSessions(0, 9000); // app use, neither practice nor challenge

        // Challenge has one session of 3600 s, so "1" and "1". Overall is 4 sessions, and its
        // hours come to 4.
        StatsManager stats = OpenStats();

        Assert.Equal(new[] { "3", "3" }, Texts(stats.practiceLabel));
        Assert.Equal(new[] { "1", "1" }, Texts(stats.challengeLabels));
        Assert.Equal(new[] { "4", "4" }, Texts(stats.overallLabels));
        // The week view shows five week captions, one for each of the last five calendar weeks.
        Assert.Equal(5, Spawned(stats, "xAxisLabel").Count(t => t.GetComponent<UILabel>().text.StartsWith("WEEK ")));
        List<Transform> points = Points(stats);
        Assert.Equal(3, points.Count);
        // The span counts the days from the Sunday four weeks before this week's Sunday through
        // today. On a Wednesday it is 3 + 1 + 28 = 32, and yesterday, the rightmost point, sits at
        // 31/32 of xWidth.
        double span = (int)DateTime.Today.DayOfWeek + 1 + 4 * 7;
        Assert.Equal((float)((span - 1) / span * StatsManager.xWidth), points[2].localPosition.x, 2);

        // Switching to months changes the axis and view but neither the session counts nor the
        // number of points.
        ToggleStatsView.Instance.ToggleStats();

        Assert.Equal(StatsView.Months, ToggleStatsView.Instance.CurrentView);
        Assert.Equal(Months[DateTime.Today.Month - 1], Spawned(stats, "xAxisLabel").Last().GetComponent<UILabel>().text);
        Assert.Equal(3, Points(stats).Count);
        Assert.Equal(new[] { "3", "3" }, Texts(stats.practiceLabel));

        // Overall counts practice and challenge sessions a day (2 yesterday), not app use.
        stats.practiceToggle.value = false;
        stats.overallToggle.value = true;
        ToggleStatsView.Instance.ToggleStats();
        // Points run oldest first: three days ago has 1 session, two days ago 1, yesterday 2, and
        // these plot at 150, 150 and 300.
        Assert.Equal(new[] { 150f, 150f, 300f }, Points(stats).Select(p => p.localPosition.y));
    }

    /// <summary>
    /// Row of a day in its month's Sunday-first calendar grid. If the 1st falls on a Friday (5),
    /// the 3rd gives (2 + 5) / 7 + 1 = 2.
    /// </summary>
    static int Row(DateTime day)
    {
        return (day.Day - 1 + (int)new DateTime(day.Year, day.Month, 1).DayOfWeek) / 7 + 1;
    }

    [Fact]
    public void WeekAxis_NumbersCalendarWeeksOfEachMonthAcrossTheBoundary()
    {
        StatsManager stats = OpenStats();
        DateTime today = DateTime.Today, first = new DateTime(today.Year, today.Month, 1);

        List<string> expected = new List<string>();
        for (int week = 4; week >= 0; week--)
        {
            // This week's Sunday minus 7 * week, so the captions go from four weeks ago up to the
            // current week.
            DateTime sunday = today.AddDays(-(int)today.DayOfWeek - 7 * week);
            // A week whose Saturday reaches this month's 1st is numbered in this month, with the
            // 1st standing in for an earlier Sunday, so the week straddling the boundary reads
            // "WEEK 1". Older weeks use their own month's row.
            expected.Add("WEEK " + (sunday.AddDays(6) >= first ? Row(sunday < first ? first : sunday) : Row(sunday)));
        }
        Assert.Equal(expected, Spawned(stats, "xAxisLabel").Select(t => t.GetComponent<UILabel>().text));

        List<Transform> monthMark = Spawned(stats, "lineLabel");
        // The month marker appears only when the earliest Sunday shown falls before the 1st of
        // this month, and then it names the current month.
        bool crossesMonth = today.AddDays(-(int)today.DayOfWeek - 28) < first;
        Assert.Equal(crossesMonth ? 1 : 0, monthMark.Count);
        if (crossesMonth)
            Assert.Equal(Months[today.Month - 1], monthMark[0].GetComponent<UILabel>().text);
    }

    [Fact]
    public void MonthAxis_EndsOnThisMonthAndWrapsAtTheYear()
    {
        StatsManager stats = OpenStats();
        ToggleStatsView.Instance.ToggleStats();

        // Eight months oldest first, ending on the current one; AddMonths carries the wrap into
        // the previous year.
        string[] expected = Enumerable.Range(0, 8).Select(i => Months[DateTime.Today.AddMonths(i - 7).Month - 1]).ToArray();
        Assert.Equal(expected, Spawned(stats, "xAxisLabel").Select(t => t.GetComponent<UILabel>().text));
        // A divider between months, none before JAN: the year label marks that boundary, after DEC.
        Assert.Equal(expected.Contains("JAN") ? 7 : 8, Spawned(stats, "line").Count);
        // Exactly one year label, and it shows the current year.
        Transform year = Spawned(stats, "lineLabel").Single();
        Assert.Equal(DateTime.Today.Year.ToString(), year.GetComponent<UILabel>().text);
        // If the window starts at JUNE (index 5), 7 columns run through DEC, so the year label
        // sits 7 * 220 to the right of the lineLabel template.
        int columnsThroughDec = 12 - Array.IndexOf(Months, expected[0]);
        Assert.Equal(stats.lineLabel.transform.localPosition.x + columnsThroughDec * 220f, year.localPosition.x, 2);
    }

    /// <summary>
    /// Overall hours are the sum of each activity's truncated hours. In the second case 5400 s of
    /// practice gives 1 and 5400 s of challenge gives 1, so overall is "2" even though the total of
    /// 10800 s is 3 h.
    /// </summary>
    [Theory]
    [InlineData(new[] { 3599 }, new int[0], "0", "0", "0")]
    [InlineData(new[] { 3600, 1800 }, new[] { 5400 }, "1", "1", "2")]
    public void Hours_AreWholeHoursTruncatedPerActivity(int[] practice, int[] challenge, string practiceHours, string challengeHours, string overallHours)
    {
        AddSessions(1, practice);
        AddSessions(2, challenge);

        StatsManager stats = OpenStats();

        Assert.Equal(practiceHours, stats.practiceLabel[1].text);
        Assert.Equal(challengeHours, stats.challengeLabels[1].text);
        Assert.Equal(overallHours, stats.overallLabels[1].text);
        Assert.Equal((practice.Length + challenge.Length).ToString(), stats.overallLabels[0].text);
    }

    [Fact]
    public void Job25_Badge_UnlockShowsTitleAndImageAndIsStored()
    {
        Badge badge = Add<Badge>("Profile/Badge");
        EngineHost.Step();

        // One unlock stores a count of 1 and the badge id 3 under keys prefixed with the player's
        // email.
        badge.Test();

        Assert.Equal("You won a nearest 'pin to' game!", badge.Text.text);
        Assert.NotNull(badge.texture.mainTexture);
        Assert.Equal(1, ES2.Load<int>("player@example.comAchievementsUnlocked"));
        Assert.Equal(3, ES2.Load<int>("player@example.comBadgeID1"));
    }

    [Fact]
    public void Job26_Notification_NumberedStoreAndReload()
    {
        GameObject button = EngineHost.Spawn("Profile/Notification", typeof(Notification));

        // Each click must be handled; the label numbers from 0, so the second notification ends in
        // 1.
        Assert.True(EngineHost.Click(button));
        Assert.True(EngineHost.Click(button));

        Notification n = button.GetComponent<Notification>();
        Assert.Equal("Yay! you received a notification! 1", n.lblNotificationText.text);
        // Stored keys number from 1, so Notification1 holds the text ending in 0, and the second
        // one starts unread.
        Assert.Equal(2, ES2.Load<int>(n.Email + "TotalNotifications"));
        Assert.Equal("Yay! you received a notification! 0", ES2.Load<string>(n.Email + "Notification1"));
        Assert.False(ES2.Load<bool>(n.Email + "IsRead2"));
        // Only requires Load to run without throwing.
        n.Load();
    }

    [Fact]
    public void Job27_HandednessToggle_StoredHandFollowsTheToggle()
    {
        ApplicationDataManager adm = ApplicationDataManager.instance;
        adm.SetCreatedAccount("ann", "ann@example.com", "Ann", "Lee", 7);
        // The user row must exist in the database so the toggle's change can be written to it and
        // read back by LoadUser.
        DBManager.Instance().SaveUser(adm.currentPlayerProfile);
        adm.SetUserLoggedInStatus(true);
        GameObject panel = new GameObject("Profile");
        panel.SetActive(false);
        Toggle toggle = Add<HandnessToggle>("Profile/Hand").handToggle;
        // A 200-wide background and a 50-wide switch put the left position at -(200 - 50) / 2 =
        // -75.
        toggle.toggleBGField.AddComponent<UISprite>().width = 200;
        toggle.toggleSwitch.AddComponent<UISprite>().width = 50;
        panel.SetActive(true);
        EngineHost.Step();
        Assert.Equal(Toggle.STATE.RIGHT, toggle.toggleState);

        // Swapping to the left moves the switch and marks the player lefty both in memory and in
        // the database; the second swap clears the stored flag.
        toggle.SwapState();

        Assert.Equal(-75f, toggle.toggleSwitch.transform.localPosition.x, 3);
        Assert.True(adm.GetPlayerHandednessIsLefty());
        Assert.True(DBManager.Instance().LoadUser("ann").isLefty);
        toggle.SwapState();
        Assert.False(DBManager.Instance().LoadUser("ann").isLefty);
    }

    [Fact]
    public void Job28_SessionGraphRows_SelectOneAtATime()
    {
        SessionGraph graph = Add<SessionGraph>("Profile/SessionGraph");
        LineGraphSwingSelection[] rows = { Add<LineGraphSwingSelection>("Profile/SessionGraph/Shot1"), Add<LineGraphSwingSelection>("Profile/SessionGraph/Shot2") };
        foreach (LineGraphSwingSelection row in rows)
        {
            // Each row reads its selected and unselected colours from the shared graph, and the
            // side graph needs a UISprite to be tinted.
            row.graphMain = graph;
            row.rowData.sideGraph.AddComponent<UISprite>();
        }
        // The yardage label gets " YDS" appended.
        rows[0].SetLabels("1", "231");
        Assert.Equal("231 YDS", rows[0].totalYrdLabel.text);

        rows[0].Unselected();
        // Selecting row 0 brings its top graph forward to z = -2 and leaves row 1 at -1,
        // unselected in colour and background.
        rows[0].Selected();

        Assert.True(rows[0].selected);
        Assert.False(rows[1].selected);
        Assert.Equal(-2f, rows[0].rowData.topGraph.transform.localPosition.z);
        Assert.Equal(-1f, rows[1].rowData.topGraph.transform.localPosition.z);
        Assert.Equal(graph.TrajGraphMenuSelectedColor, rows[0].shotNumLabel.color);
        Assert.Equal(graph.TrajGraphMenuUnSelectedColor, rows[1].rowData.sideGraph.GetComponent<UISprite>().color);
        Assert.True(rows[1].unselectedBg.activeSelf && !rows[1].selectedBG.activeSelf);
    }

    [Fact]
    public void Job37_DevicePhoto_GivesAFrame()
    {
        Texture2D photo = Add<DeviceCameraManager>("Profile/Camera").GetPhoto();

        // Asserts the exact frame size the photo comes back with.
        Assert.Equal(112, photo.width);
        Assert.Equal(94, photo.height);
    }

    [Fact]
    public void Job38_Location_EndsQuietlyWithTheServiceOff()
    {
        List<string> log = new List<string>();
        Action<string> sink = EngineHost.LogSink;
        // Captures log lines for the duration; the finally block restores the previous sink so
        // later tests keep their logging.
        EngineHost.LogSink = log.Add;
        try
        {
            Add<GPSManager>("Profile/GPS");
            Add<Location>("Profile/Location").GetLocation();
            // Two seconds of frames give the location request time to finish with the service off.
            EngineHost.StepSeconds(2);
        }
        finally
        {
            EngineHost.LogSink = sink;
        }
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }
}
