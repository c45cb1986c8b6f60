using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

/// <summary>
/// Stats over the local database's sessions. Activity 1 is practice, 2 challenge, 3 both
/// (app-use rows, activity 0, are not counted).
/// </summary>
public class AggregatedData
{
    private DataSummary _summary;

    /// <summary>
    /// Count and seconds of practice and challenge together.
    /// </summary>
    public DataSummary Datasummary
    {
        get
        {
            if (_summary == null)
            {
                _summary = QueryDBActivityReportByActivity(3);
            }
            return _summary;
        }
    }

    public static DataSummary QueryDBActivityReportByActivity(int activity)
    {
        DataSummary summary = new DataSummary();
        using (SqliteConnection con = DBManager.Instance().OpenConnection())
        using (SqliteCommand cmd = Select(con, "COUNT(*), IFNULL(SUM(seconds), 0)", "", activity))
        using (SqliteDataReader r = cmd.ExecuteReader())
        {
            r.Read();
            summary.theCount = r.GetInt64(0).ToString(CultureInfo.InvariantCulture);
            summary.time = r.GetInt64(1).ToString(CultureInfo.InvariantCulture);
        }
        return summary;
    }

    /// <summary>
    /// One point per day that has sessions, oldest first; the value is that day's session count.
    /// </summary>
    public static List<DataPoint> SelectAggregateGraph(int activity)
    {
        List<DataPoint> points = new List<DataPoint>();
        using (SqliteConnection con = DBManager.Instance().OpenConnection())
        using (SqliteCommand cmd = Select(con, "substr(startTime, 1, 10) AS day, COUNT(*)", " GROUP BY day ORDER BY day", activity))
        using (SqliteDataReader r = cmd.ExecuteReader())
        {
            while (r.Read())
            {
                DataPoint p = new DataPoint();
                p.date = DateTime.ParseExact(r.GetString(0), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                p.value = r.GetInt64(1);
                points.Add(p);
            }
        }
        return points;
    }

    static SqliteCommand Select(SqliteConnection con, string columns, string tail, int activity)
    {
        SqliteCommand cmd = con.CreateCommand();
        cmd.CommandText = "SELECT " + columns + " FROM sessions WHERE (activity = @activity OR (@activity = 3 AND activity IN (1, 2)))" + tail;
        cmd.Parameters.AddWithValue("@activity", activity);
        return cmd;
    }
}
