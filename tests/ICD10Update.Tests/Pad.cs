/*
 * Tests make a folder with NewFolder, build databases in it with Run, and read results back with
 * Scalar.
 */
using System.IO;
using Mono.Data.Sqlite;

// Makes .pad files (SQLite here) in a new temporary folder for a test.
static class Pad
{
    public static string NewFolder()
    {
        // The trailing "/" lets callers append a file name directly, as in folder + "OA.pad".
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + "/";
    }

    public static void Run(string file, params string[] statements)
    {
        // SQLite creates the file if it is absent, and the statements run in order on one
        // connection.
        using (var connection = new SqliteConnection("Data Source=" + file))
        {
            connection.Open();
            foreach (string sql in statements)
                using (var command = new SqliteCommand(sql, connection))
                    command.ExecuteNonQuery();
        }
    }

    public static object Scalar(string file, string sql)
    {
        using (var connection = new SqliteConnection("Data Source=" + file))
        using (var command = new SqliteCommand(sql, connection))
        {
            connection.Open();
            return command.ExecuteScalar();
        }
    }

    /// <summary>
    /// The column order matches the positional INSERTs. Other tables are made by replacing "Dx" in
    /// this text, which occurs only in the table name.
    /// </summary>
    public const string DxTable = "CREATE TABLE Dx (ICD TEXT, Description TEXT, Description1 TEXT, CodingSystem TEXT, Instance INTEGER)";
}
