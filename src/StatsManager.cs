/*
 * Builds a stats screen from activity data: summary labels for practice, challenge and overall,
 * and a graph whose x-axis is made of spawned label, divider and background clones for weeks or
 * months. ChangeToWeeks and ChangeToMonths refresh the labels through ChangeLabels when a player
 * profile exists, and then call openStats. openStats first destroys the previous clones with
 * KillsStuff, then loads points for the toggled activity and spawns the axis for the view held by
 * ToggleStatsView. DrawGraphViaPoints then hands those points, with the span from a start date to
 * today, to StatsGraph. Every clone goes into objectList so the next refresh can remove it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class StatsManager : MonoBehaviour
{
    public StatsGraph graph;
    
    public Transform spawnParent;
    /// <summary>
    /// Total width of the five 352-wide week columns (5 × 352 = 1760); SpawnWeeks puts its
    /// half-width trailing background at this offset so it starts where the fifth column ends.
    /// </summary>
    public const int xWidth = 1760;
    public GameObject line;
    public GameObject lineLabel;
    public GameObject xAxisBG;
    public GameObject xAxisLabel;
    public UIToggle practiceToggle;
    public UIToggle challengeToggle;
    public UIToggle overallToggle;
    public UILabel[] practiceLabel;
    public UILabel[] challengeLabels;
    public UILabel[] overallLabels;
	
    private List<DataPoint> overallPoints = new List<DataPoint>();
    private List<DataPoint> practicePoints = new List<DataPoint>();
    private List<DataPoint> challengePoints = new List<DataPoint>();
    /// <summary>
    /// Points for the activity chosen in openStats; KillsStuff does not clear it, but each
    /// openStats branch replaces it before drawing.
    /// </summary>
    private List<DataPoint> unsortedList = new List<DataPoint>();
	
    private float practiceTime;
    private float challengeTime;
    
    /// <summary>
    /// Every axis clone is added here so KillsStuff can destroy it on the next refresh.
    /// </summary>
    List<GameObject> objectList = new List<GameObject>();
    
    /// <summary>
    /// Indexed 0–11: SpawnWeeks uses the current month minus one, and SpawnMonths uses a rolling
    /// index that wraps past 11.
    /// </summary>
    string[] months = new string[] {"JAN","FEB","MARCH","APRIL","MAY","JUNE","JULY","AUG","SEPT","OCT","NOV","DEC"};
    /// <summary>
    /// Set by the first component to run Awake; later ones leave it pointing at the first.
    /// </summary>
    static StatsManager instance = null;
    
    /// <summary>
    /// Week columns drawn, counted right to left from the current week.
    /// </summary>
    public const int numWeeksToShow = 5;
    /// <summary>
    /// Month columns drawn; also sets how far back the first month label starts.
    /// </summary>
    public const int numMonthsToDisplay = 8;

    /// <summary>
    /// Replaced by a new instance on each ChangeLabels; the one-argument SetToggleLabel and
    /// SetToggleLabels read its Datasummary.
    /// </summary>
    private AggregatedData _DB_AggregatedData;
    private List<DataDetail> detail = new List<DataDetail>();

    /// <summary>
    /// Returns null until some StatsManager has run Awake.
    /// </summary>
    public static StatsManager Instance()
    {
        return instance;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    
    public void RealDataAquired(AggregatedData aggd)
    {
 
    }
    
    /// <summary>
    /// Without a current player profile the labels stay as they are and only the graph is rebuilt.
    /// </summary>
    public void ChangeToMonths()
    {
        if (ApplicationDataManager.instance.currentPlayerProfile != null)
            ChangeLabels(StatsView.Months);
        else
            openStats();
    }
    public void ChangeToWeeks()
    {
        if (ApplicationDataManager.instance.currentPlayerProfile != null)
            ChangeLabels(StatsView.Weeks);
        else
            openStats();
    }

    /// <summary>
    /// Refreshes the summary labels, then rebuilds the graph, so callers get both from one call.
    /// </summary>
    public void ChangeLabels(StatsView statsView)
    {
        _DB_AggregatedData = new AggregatedData();
        if (statsView == StatsView.Weeks)
        {
            SetActivityValuesToScreenByWeek();
        }

        else
        {
            SetActivityValuesToScreenByWeek();
        }


        openStats();
    }

    void SetActivityValuesToScreenByWeek()
    {
        // Ids 1 and 2 are the same practice and challenge ids that openStats passes to
        // SelectAggregateGraph. int.Parse throws if the returned time is null or not an integer
        // string.
        DataSummary _practice = AggregatedData.QueryDBActivityReportByActivity(1);
        // Integer division by 3600 truncates, so 10800 becomes "3" and 3599 becomes "0". The result
        // is passed with wholeHours true so it is not divided again.
        _practice.time = (int.Parse(_practice.time) / 3600).ToString();
        SetToggleLabel(_practice, practiceLabel, true);

        DataSummary _challenge = AggregatedData.QueryDBActivityReportByActivity(2);
        _challenge.time = (int.Parse(_challenge.time) / 3600).ToString();
        SetToggleLabel(_challenge, challengeLabels, true);

        DataSummary _overall = new DataSummary();

        // Overall sums the already truncated values, so it can fall below the truncated total: 7000
        // and 7000 give 1 + 1 = 2, while 14000 / 3600 is 3.
        _overall.time = (int.Parse(_practice.time) + int.Parse(_challenge.time)).ToString();
        // Counts add with no rounding loss, e.g. 4 practice and 3 challenge sessions show 7.
        _overall.theCount = (int.Parse(_practice.theCount) + int.Parse(_challenge.theCount)).ToString();
        SetToggleLabel(_overall, overallLabels, true);
    }

    /// <summary>
    /// Writes the count to labels[0] and the time divided by 360 with integer division to
    /// labels[1], e.g. 7200 shows "20". A missing summary or field gives "0" in both. labels must
    /// hold at least two entries.
    /// </summary>
    void SetToggleLabel(UILabel [] labels)
    {
        if (_DB_AggregatedData.Datasummary != null)
        {
            if (_DB_AggregatedData.Datasummary.theCount != null && _DB_AggregatedData.Datasummary.time != null)
            {
                labels[0].text = int.Parse( _DB_AggregatedData.Datasummary.theCount) <= 0 ? "0" : _DB_AggregatedData.Datasummary.theCount;
                labels[1].text = int.Parse( _DB_AggregatedData.Datasummary.time) <= 0 ? "0" : (int.Parse(_DB_AggregatedData.Datasummary.time) / 360).ToString();
            }
            else
            {
                labels[0].text = "0";
                labels[1].text = "0";
            }
        }
        else
        {
            labels[0].text = "0";
            labels[1].text = "0";
        }
    }
    /// <summary>
    /// Both labels start at "0", so a null summary, an empty field or a value of zero or less
    /// leaves "0" showing. With wholeHours the strings are shown unchanged when positive; without
    /// it the time is divided by 360, as in the one-argument overload.
    /// </summary>
    void SetToggleLabel(DataSummary data, UILabel[] labels, bool wholeHours)
    {
        labels[0].text = "0";
        labels[1].text = "0";

        if (data == null)
        {
            return;
        }
        if (wholeHours)
        {
            // Each field is checked on its own here, so a valid count still shows when the time is
            // empty.
            if(!string.IsNullOrEmpty(data.theCount))
            {
                if(int.Parse(data.theCount) > 0)
                {
                    labels[0].text = data.theCount;
                }
            }
            if(!string.IsNullOrEmpty(data.time))
            {
                if(int.Parse(data.time) > 0)
                {
                    labels[1].text =data.time;
                }
            }
        }
        else
        {
            // Here both fields must be non-null, or both labels stay "0".
            if (data.theCount != null && data.time != null)
            {
                labels[0].text = int.Parse(data.theCount) <= 0 ? "0" : data.theCount;
                labels[1].text = int.Parse(data.time) <= 0 ? "0" : (int.Parse(data.time) / 360).ToString();
            }
            else
            {
                labels[0].text = "0";
                labels[1].text = "0";
            }
        }
    }

    /// <summary>
    /// Has no null checks, so _DB_AggregatedData and its Datasummary must be set before this runs.
    /// Times use float division with an "hrs" suffix, e.g. 900 gives "2.5hrs".
    /// </summary>
    void SetToggleLabels()
    {
        string aString = string.Empty;
        aString = _DB_AggregatedData.Datasummary.theCount;
        overallLabels[0].text = aString;

        aString = _DB_AggregatedData.Datasummary.time;
        overallLabels[1].text = aString;

        practiceLabel[0].text = practicePoints.Count.ToString();
        practiceLabel[1].text = practiceTime/(360f) + "hrs";

        challengeLabels[0].text = challengePoints.Count.ToString();
        challengeLabels[1].text = (challengeTime/360f) + "hrs";
    }

    /// <summary>
    /// Toggles are checked in the order practice, challenge, overall, and the first one that is on
    /// picks activity id 1, 2 or 3. With none on, or a view that is neither Weeks nor Months, the
    /// old clones are still destroyed but nothing new is drawn.
    /// </summary>
    public void openStats()
    {
        KillsStuff();

        if (practiceToggle.value)
        {
            unsortedList = AggregatedData.SelectAggregateGraph(1);

            if (ToggleStatsView.Instance.CurrentView == StatsView.Weeks)
            {
                SpawnWeeks();
            }
            else if (ToggleStatsView.Instance.CurrentView == StatsView.Months)
            {
                SpawnMonths();
            }
        }
        else if (challengeToggle.value)
        {
             unsortedList = AggregatedData.SelectAggregateGraph(2);

            if (ToggleStatsView.Instance.CurrentView == StatsView.Weeks)
            {
                SpawnWeeks();
            }
            else if (ToggleStatsView.Instance.CurrentView == StatsView.Months)
            {
                SpawnMonths();
            }
        }
        else if (overallToggle.value)
        {
            unsortedList = AggregatedData.SelectAggregateGraph(3);

            if (ToggleStatsView.Instance.CurrentView == StatsView.Weeks)
            {
                SpawnWeeks();
            }
            else if (ToggleStatsView.Instance.CurrentView == StatsView.Months)
            {
                SpawnMonths();
            }
        }
    }

	/// <summary>
	/// Counter 0 is the current week at the right edge, and each step moves one 352-wide column
	/// left. A label's x is base + (5 − counter) × 352 − 176, so counter 0 sits at base + 1584 and
	/// counter 4 at base + 176, each in the middle of its column.
	/// </summary>
	public void SpawnWeeks()
	{
        int thisWeekNumber = GetWeekNumber();
	    int endWeekNumber = GetWeeksInMonth();

        float weekOffsetValue = 352;
	    float xMidMinus1 = (weekOffsetValue / 2);

        bool done = false;

        int counter = 0;
        int endCounter = 0;

        while (!done)
        {
            if (thisWeekNumber - counter > 0)
            {
                GameObject clone = Instantiate(xAxisLabel) as GameObject;
                clone.transform.parent = spawnParent;
                clone.transform.localPosition = new Vector3(xAxisLabel.transform.localPosition.x + (((numWeeksToShow - counter) * weekOffsetValue) - xMidMinus1), xAxisLabel.transform.localPosition.y, xAxisLabel.transform.localPosition.z);
                clone.transform.localScale = Vector3.one;
                clone.GetComponent<UILabel>().text = "WEEK " + (thisWeekNumber - counter);
                objectList.Add(clone);
            }
            else
            {
                // Columns before week 1 belong to the previous month and count down from its last
                // whole week. With this week 2 and that week being 5, labels read right to left
                // WEEK 2, WEEK 1, WEEK 5, WEEK 4, WEEK 3.
                GameObject clone = Instantiate(xAxisLabel) as GameObject;
                clone.transform.parent = spawnParent;
                clone.transform.localPosition = new Vector3(xAxisLabel.transform.localPosition.x + (((numWeeksToShow - counter) * weekOffsetValue) - xMidMinus1), xAxisLabel.transform.localPosition.y, xAxisLabel.transform.localPosition.z);
                clone.transform.localScale = Vector3.one;
                clone.GetComponent<UILabel>().text = ("WEEK " + (endWeekNumber - endCounter));
                objectList.Add(clone);

                endCounter++;
            }

            // Fires on the column just left of week 1 and puts the current month's name on its
            // right edge, the boundary between the two months. From week 5 on, the counter never
            // reaches the week number, so no month label is drawn and every column is a week of
            // this month.
            if (thisWeekNumber - counter == 0)
            {
                GameObject clone = Instantiate(lineLabel) as GameObject;
                clone.transform.parent = spawnParent;
                clone.transform.localPosition = new Vector3(lineLabel.transform.localPosition.x + ((numWeeksToShow - counter) * weekOffsetValue), lineLabel.transform.localPosition.y, lineLabel.transform.localPosition.z);
                clone.transform.localScale = Vector3.one;
                clone.GetComponent<SetRowLabel>().SetLabel(months[DateTime.Now.Month - 1]);
                objectList.Add(clone);
            }
		    counter++;

            if (counter == numWeeksToShow) //5
                done = true;
        }

        for (int i = 0; i < numWeeksToShow; i++)
        {
            // With five columns only i = 0 is skipped, giving four dividers at base + 352, 704,
            // 1056 and 1408, between the columns.
            if (i % 5 != 0)
            {
                GameObject clone = Instantiate(line) as GameObject;
                clone.transform.parent = spawnParent;
                clone.transform.localPosition = new Vector3(line.transform.localPosition.x + (i * weekOffsetValue), line.transform.localPosition.y, line.transform.localPosition.z);
                clone.transform.localScale = Vector3.one;
                objectList.Add(clone);
            }
        }

        float bgOffsetValue = 352;

	    // One background per week column, each 352 wide, starting at base + i × 352.
	    for (int i = 0; i < 5; i++)
        {
            GameObject clone = Instantiate(xAxisBG) as GameObject;
            clone.transform.parent = spawnParent;
            clone.transform.localPosition = new Vector3(xAxisBG.transform.localPosition.x + (i * bgOffsetValue), xAxisBG.transform.localPosition.y, xAxisBG.transform.localPosition.z);
            clone.transform.localScale = Vector3.one;
            clone.GetComponent<UISprite>().width = (int)bgOffsetValue;
            objectList.Add(clone);
        }

	    // Extra 176-wide strip past the last column.
	    GameObject cloneBg = Instantiate(xAxisBG) as GameObject;
	    cloneBg.transform.parent = spawnParent;
	    cloneBg.transform.localPosition = new Vector3(xAxisBG.transform.localPosition.x + xWidth, xAxisBG.transform.localPosition.y, xAxisBG.transform.localPosition.z);
	    cloneBg.transform.localScale = Vector3.one;
        cloneBg.GetComponent<UISprite>().width = (int)bgOffsetValue / 2;
        objectList.Add(cloneBg);

        // Drawn after the axis, using the points that openStats loaded.
        DrawGraphViaPoints(unsortedList);
	}

    /// <summary>
    /// Counts calendar rows that start on Sunday; daynum runs from 1 for Sunday to 7 for Saturday.
    /// A day on or before the month's first Saturday is week 1. Otherwise the week is 1 + (day −
    /// daynum) / 7, plus one for any remainder. Wednesday the 10th gives 10 − 4 = 6, so 0 full
    /// weeks with remainder 6, which is week 2. Saturday the 14th gives 7, so 1 + 1 = week 2.
    /// </summary>
    private int GetWeekNumber()
    {
        int weekcount = 0;
        int today = DateTime.Today.Day;
        DayOfWeek tempDOW = DateTime.Today.DayOfWeek;
        int daynum = 0;
        switch (tempDOW)
        {
            case DayOfWeek.Sunday:
                daynum = 1;
                break;
            case DayOfWeek.Monday:
                daynum = 2;
                break;
            case DayOfWeek.Tuesday:
                daynum = 3;
                break;
            case DayOfWeek.Wednesday:
                daynum = 4;
                break;
            case DayOfWeek.Thursday:
                daynum = 5;
                break;
            case DayOfWeek.Friday:
                daynum = 6;
                break;
            case DayOfWeek.Saturday:
                daynum = 7;
                break;
        }

        if (daynum >= today)
            return 1;
        weekcount++;

        weekcount += ((today - daynum) / 7);
        if (((today - daynum) % 7) > 0)
            weekcount++;
        return weekcount;
    }
    /// <summary>
    /// Same row count as the parameterless overload, but for a given date instead of today.
    /// </summary>
    private int GetWeekNumber(DateTime selectedDay)
    {
        int weekcount = 0;
        int selectedDate = selectedDay.Day;
        DayOfWeek tempDOW = selectedDay.DayOfWeek;
        int daynum = 0;
        switch (tempDOW)
        {
            case DayOfWeek.Sunday:
                daynum = 1;
                break;
            case DayOfWeek.Monday:
                daynum = 2;
                break;
            case DayOfWeek.Tuesday:
                daynum = 3;
                break;
            case DayOfWeek.Wednesday:
                daynum = 4;
                break;
            case DayOfWeek.Thursday:
                daynum = 5;
                break;
            case DayOfWeek.Friday:
                daynum = 6;
                break;
            case DayOfWeek.Saturday:
                daynum = 7;
                break;
        }

        if (daynum >= selectedDate)
            return 1;
        weekcount++;

        weekcount += ((selectedDate - daynum) / 7);
        if (((selectedDate - daynum) % 7) > 0)
            weekcount++;
        return weekcount;
    }

    /// <summary>
    /// Row in the previous month of its last Saturday, the last week wholly before this month's
    /// week 1. January wraps to December of the previous year.
    /// </summary>
    private int GetWeeksInMonth()
    {
        var previousMonth = (DateTime.Now.Month == 1) ? 12 : DateTime.Now.Month - 1;
        var year = (previousMonth == 12) ? DateTime.Now.Year - 1 : DateTime.Now.Year;

        int daysInMonth = DateTime.DaysInMonth(year, previousMonth);
        DateTime lastOfMonth = new DateTime(year, previousMonth, daysInMonth);
        // Stepping back (DayOfWeek + 1) % 7 days lands on the last Saturday: a Wednesday 30th
        // steps back (3 + 1) % 7 = 4 days to Saturday the 26th, and a Saturday steps back 0.
        return GetWeekNumber(lastOfMonth.AddDays(-(((int)lastOfMonth.DayOfWeek + 1) % 7)));
    }

    /// <summary>
    /// Draws eight columns 220 wide, with labels centered at base + i × 220 + 110, reading from
    /// seven months before the current month through the current month.
    /// </summary>
    public void SpawnMonths()
    {
        float monthOffsetValue = 220;
        float xMidMinus1 = (monthOffsetValue / 2);
        int thisMonth = DateTime.Today.Month;
        // In March, 3 − 8 = −5, so startMonth is 12 − 5 = 7. Labels read AUG, SEPT, OCT, NOV, DEC,
        // then the index wraps past 11 to JAN, FEB, MARCH.
        int startMonth = (thisMonth - numMonthsToDisplay >= 0) ? thisMonth - numMonthsToDisplay : 12 + (thisMonth - numMonthsToDisplay);

        int index = startMonth;

        float labelToRemove = 0;

        for (int i = 0; i < numMonthsToDisplay; i++)
        {
            GameObject clone = Instantiate(xAxisLabel) as GameObject;
            clone.transform.parent = spawnParent;
            clone.transform.localPosition = new Vector3(xAxisLabel.transform.localPosition.x + ((i * monthOffsetValue) + xMidMinus1), xAxisLabel.transform.localPosition.y, xAxisLabel.transform.localPosition.z);
            clone.transform.localScale = Vector3.one;

            if (index == 0)
            {
                labelToRemove = (xAxisLabel.transform.localPosition.x + ((i * monthOffsetValue) + xMidMinus1));
            }

            if (index > 11)
            {
                index = 0;
            }
            clone.GetComponent<UILabel>().text = months[index];
            objectList.Add(clone);
            // A divider goes on each column's left edge except the JAN column's.
            if (index != 0)
            {
                GameObject cline = Instantiate(line) as GameObject;
                cline.transform.parent = spawnParent;
                cline.transform.localPosition = new Vector3(line.transform.localPosition.x + (i * monthOffsetValue), line.transform.localPosition.y, line.transform.localPosition.z);
                cline.transform.localScale = Vector3.one;
                objectList.Add(cline);
            }

            index++;
        }

        GameObject cloneBg = Instantiate(xAxisBG) as GameObject;
        cloneBg.name = "xbg";
        cloneBg.transform.parent = spawnParent;
        cloneBg.transform.localPosition = xAxisBG.transform.localPosition;
        cloneBg.transform.localScale = Vector3.one;
        // The first background spans (12 − startMonth) × 220 from the axis start, 1100 wide for
        // startMonth 7, which covers AUG through DEC in the March example.
        cloneBg.GetComponent<UISprite>().width = (int)((months.Length - startMonth) * monthOffsetValue);
        objectList.Add(cloneBg);

        GameObject lastCloneBg = Instantiate(xAxisBG) as GameObject;
        lastCloneBg.name = "lxbg";
        lastCloneBg.transform.parent = spawnParent;
        // The second background and the year label both start at that same x, the JAN column in
        // the March example.
        lastCloneBg.transform.localPosition = new Vector3(xAxisBG.transform.localPosition.x + ((months.Length - startMonth) * monthOffsetValue), xAxisBG.transform.localPosition.y, xAxisBG.transform.localPosition.z);
        lastCloneBg.transform.localScale = Vector3.one;
        lastCloneBg.GetComponent<UISprite>().width = (int)((startMonth + 2) * monthOffsetValue);
        objectList.Add(lastCloneBg);

        GameObject labelClone = Instantiate(lineLabel) as GameObject;
        labelClone.transform.parent = spawnParent;
        labelClone.transform.localPosition = new Vector3(lineLabel.transform.localPosition.x + ((months.Length - startMonth) * monthOffsetValue), lineLabel.transform.localPosition.y, lineLabel.transform.localPosition.z);
        labelClone.transform.localScale = Vector3.one;
        // Labeled with the current year.
        labelClone.GetComponent<SetRowLabel>().SetLabel(DateTime.Today.Year.ToString());
        objectList.Add(labelClone);
		
		DrawGraphViaPoints(unsortedList);
    }

	/// <summary>
	/// The graph gets the points and the span from the view's start date to today: 240 days for
	/// months, or for weeks the span worked out in GetStartDateWeeks.
	/// </summary>
	void DrawGraphViaPoints(List<DataPoint> dataPoints)
	{
        DateTime start;

        if(ToggleStatsView.Instance.CurrentView == StatsView.Months)
            start = GetStartDateMonths();
        else
            start = GetStartDateWeeks();
		
		TimeSpan span = new TimeSpan();
		span = DateTime.Today - start;

        graph.CreateGraph(dataPoints, span);
	}

    /// <summary>
    /// Runs first in openStats so a refresh never stacks new clones over old ones; DestroyImmediate
    /// removes them at once rather than at the end of the frame.
    /// </summary>
    void KillsStuff()
    {
        overallPoints.Clear();
        practicePoints.Clear();
        challengePoints.Clear();
        detail.Clear();
        foreach (var item in objectList)
        {
            DestroyImmediate(item);
        }
        objectList.Clear();
    }

    DateTime GetStartDateMonths()
    {
        int daynum = 30;

        // Eight 30-day months, so 240 days before today.
        TimeSpan timespan = new TimeSpan((8 * daynum), 0, 0, 0);
        return DateTime.Today.Subtract(timespan);
    }

    DateTime GetStartDateWeeks()
    {
        int weekday = 7;
        int totalWeeksInMonth = 4;
        // Going back DayOfWeek + 1 days lands on the previous Saturday (Sunday steps 1, Wednesday
        // steps 4), and 28 more days reach four weeks earlier, so a Wednesday goes back 32 days.
        int datenum = (int)(DateTime.Today.DayOfWeek + 1);
        TimeSpan timespan = new TimeSpan((datenum) + (totalWeeksInMonth * weekday), 0, 0, 0);
        return DateTime.Today.Subtract(timespan);
    }
}
