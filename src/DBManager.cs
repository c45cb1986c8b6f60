/*
 * Keeps a local SQLite file of users, sessions and shots. Each public method opens its own
 * connection through OpenConnection, which also creates any missing table. It then runs statements
 * built by Command with bound parameters and disposes the connection before returning. Scalar
 * turns a missing row or an SQL NULL into C# null, so lookups test for null to mean no match.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The local SQLite database in persistentDataPath: known users, sessions and shots.
/// </summary>
public class DBManager
{
    public const string FileName = "local.db";
    /// <summary>
    /// Fixed-width, zero-padded and 24-hour, in the invariant culture, so the text AddSession
    /// writes compares equal in HasSession whatever the device locale.
    /// </summary>
    public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// IF NOT EXISTS lets this run on every open without touching existing rows.
    /// </summary>
    private const string CreateTablesSql =
        "CREATE TABLE IF NOT EXISTS users(userName TEXT PRIMARY KEY, email TEXT, firstName TEXT, lastName TEXT, customerID INTEGER, isLefty INTEGER);" +
        "CREATE TABLE IF NOT EXISTS sessions(id INTEGER PRIMARY KEY AUTOINCREMENT, userName TEXT, activity INTEGER, startTime TEXT, seconds INTEGER);" +
        "CREATE TABLE IF NOT EXISTS shots(id INTEGER PRIMARY KEY AUTOINCREMENT, sessionId INTEGER, userName TEXT, uploaded INTEGER);";

    private static DBManager _instance;

    public static DBManager Instance()
    {
        if (_instance == null)
        {
            _instance = new DBManager();
        }
        return _instance;
    }

    /// <summary>
    /// An open connection to the database file, its tables created if missing. The caller disposes it.
    /// </summary>
    public SqliteConnection OpenConnection()
    {
        string path = Path.Combine(Application.persistentDataPath, FileName);
        // With pooling off, disposing the connection closes the file instead of keeping it in a
        // pool.
        SqliteConnection connection = new SqliteConnection("Data Source=" + path + ";Pooling=False");
        connection.Open();
        Execute(connection, CreateTablesSql);
        return connection;
    }

    /// <summary>
    /// Wipes every table: the data of the player who logged out is gone.
    /// </summary>
    public void CreateDb()
    {
        using (SqliteConnection connection = OpenConnection())
        {
            // OpenConnection has just created any missing table, so these DROPs without IF EXISTS
            // find all three; the tables are then recreated empty.
            Execute(connection, "DROP TABLE users; DROP TABLE sessions; DROP TABLE shots;");
            Execute(connection, CreateTablesSql);
        }
    }

    /// <summary>
    /// True when the user has logged in on this device before; the name becomes the stored spelling.
    /// </summary>
    public bool SearchForUserBySelviZoUserName(ref string userName)
    {
        using (SqliteConnection connection = OpenConnection())
        {
            // NOCASE ignores the case of ASCII letters: searching "bob" finds a stored "Bob", and
            // the ref argument becomes "Bob".
            object found = Scalar(connection, "SELECT userName FROM users WHERE userName = $name COLLATE NOCASE", "$name", userName);
            if (found == null)
            {
                return false;
            }
            userName = (string)found;
            return true;
        }
    }

    /// <summary>
    /// True while shots recorded on this device wait to be uploaded.
    /// </summary>
    public bool CheckForOfflineShots()
    {
        using (SqliteConnection connection = OpenConnection())
        {
            // Convert.ToInt64 reads the count without assuming which numeric type it comes back
            // boxed as.
            return Convert.ToInt64(Scalar(connection, "SELECT COUNT(*) FROM shots WHERE uploaded = 0")) > 0;
        }
    }

    public PlayerProfile LoadUser(string userName)
    {
        using (SqliteConnection connection = OpenConnection())
        using (SqliteCommand command = Command(connection,
            "SELECT userName, email, firstName, lastName, customerID, isLefty FROM users WHERE userName = $name COLLATE NOCASE", "$name", userName))
        using (SqliteDataReader reader = command.ExecuteReader())
        {
            // A name with no row gives null rather than an empty profile; NULL columns below
            // become empty text, 0 or false.
            if (!reader.Read())
            {
                return null;
            }
            PlayerProfile profile = new PlayerProfile();
            profile.skyGolfUserName = reader.GetString(0);
            profile.email = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
            profile.firstName = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
            profile.lastName = reader.IsDBNull(3) ? string.Empty : reader.GetString(3);
            profile.customerID = reader.IsDBNull(4) ? 0 : reader.GetInt32(4);
            profile.isLefty = !reader.IsDBNull(5) && reader.GetInt32(5) != 0;
            return profile;
        }
    }

    public void SaveUser(PlayerProfile profile)
    {
        // INSERT OR REPLACE on the userName primary key overwrites the whole row of an existing
        // user; isLefty is stored as 1 or 0, and LoadUser reads any nonzero value as true.
        using (SqliteConnection connection = OpenConnection())
        using (SqliteCommand command = Command(connection,
            "INSERT OR REPLACE INTO users(userName, email, firstName, lastName, customerID, isLefty) VALUES($name, $email, $first, $last, $id, $lefty)",
            "$name", profile.skyGolfUserName, "$email", profile.email, "$first", profile.firstName, "$last", profile.lastName,
            "$id", profile.customerID, "$lefty", profile.isLefty ? 1 : 0))
        {
            command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Adds a session row and returns its id. activity: 0 app use, 1 practice, 2 challenge.
    /// </summary>
    public long AddSession(string userName, int activity, DateTime start, int seconds)
    {
        using (SqliteConnection connection = OpenConnection())
        {
            // last_insert_rowid() runs on the same connection right after the insert, so it
            // returns the id AUTOINCREMENT just assigned.
            return Convert.ToInt64(Scalar(connection,
                "INSERT INTO sessions(userName, activity, startTime, seconds) VALUES($name, $activity, $start, $seconds); SELECT last_insert_rowid();",
                "$name", userName, "$activity", activity, "$start", start.ToString(TimeFormat, CultureInfo.InvariantCulture), "$seconds", seconds));
        }
    }

    public bool HasSession(string userName, int activity, string startTime)
    {
        using (SqliteConnection connection = OpenConnection())
        {
            // startTime must be TimeFormat text, because it is compared as a string with what
            // AddSession stored.
            return Scalar(connection, "SELECT id FROM sessions WHERE userName = $name AND activity = $activity AND startTime = $start",
                "$name", userName, "$activity", activity, "$start", startTime) != null;
        }
    }

    public void SetSessionSeconds(long sessionId, int seconds)
    {
        using (SqliteConnection connection = OpenConnection())
        {
            // An UPDATE returns no row, so Scalar gives null here and the result is dropped; an
            // unknown id changes nothing.
            Scalar(connection, "UPDATE sessions SET seconds = $seconds WHERE id = $id", "$seconds", seconds, "$id", sessionId);
        }
    }

    private static void Execute(SqliteConnection connection, string sql)
    {
        using (SqliteCommand command = Command(connection, sql))
        {
            command.ExecuteNonQuery();
        }
    }

    private static object Scalar(SqliteConnection connection, string sql, params object[] nameValuePairs)
    {
        using (SqliteCommand command = Command(connection, sql, nameValuePairs))
        {
            object result = command.ExecuteScalar();
            // ExecuteScalar gives null when there is no row and DBNull.Value for a NULL column;
            // both come out as null.
            return result == DBNull.Value ? null : result;
        }
    }

    private static SqliteCommand Command(SqliteConnection connection, string sql, params object[] nameValuePairs)
    {
        SqliteCommand command = connection.CreateCommand();
        command.CommandText = sql;
        // Arguments come as name/value pairs, so ("$id", 5) binds $id to 5; an unpaired trailing
        // argument is skipped because i + 1 must be in range.
        for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
        {
            // A null value is bound as DBNull.Value, so it is stored as SQL NULL.
            command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1] ?? DBNull.Value);
        }
        return command;
    }
}
