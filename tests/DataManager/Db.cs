using System;
using System.Data.SQLite;
using System.IO;
using Dorsavan.MediaDatabase.DataManager;
using Xunit;

namespace Backend.Tests.DataManager
{
    /// <summary>
    /// The DataManager tests share 016's static StorageHelper (paths, IsBatchProcess), so they run
    /// one at a time in this collection.
    /// </summary>
    [CollectionDefinition("StorageHelper")]
    public class StorageHelperCollection { }

    /// <summary>
    /// Base of the DataManager tests: a temp folder, SQLite files made there from the schemas
    /// 015 ships (copied to Schema/ in the output), and plain SQL to seed and read them.
    /// </summary>
    [Collection("StorageHelper")]
    public abstract class DbTest : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "dm-" + Guid.NewGuid().ToString("N"));
        protected readonly GlobalMethodClass Gm = new GlobalMethodClass();

        protected DbTest()
        {
            Directory.CreateDirectory(Dir);
        }

        /// <summary>Makes name.db3 in the temp folder from Schema/database.sql.</summary>
        protected string Create(string database, string name = null)
        {
            string file = Path.Combine(Dir, (name ?? database) + ".db3");
            Exec(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", database + ".sql")));
            return file;
        }

        /// <summary>Runs SQL with the values bound as @p0, @p1, ...</summary>
        protected static void Exec(string file, string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("data source=" + file))
            using (var command = Command(connection, sql, values))
                command.ExecuteNonQuery();
        }

        protected static object Scalar(string file, string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("data source=" + file))
            using (var command = Command(connection, sql, values))
                return command.ExecuteScalar();
        }

        /// <summary>The first column of every row, as text, in the order the SQL gives.</summary>
        protected static string[] Column(string file, string sql, params object[] values)
        {
            var result = new System.Collections.Generic.List<string>();
            using (var connection = new SQLiteConnection("data source=" + file))
            using (var command = Command(connection, sql, values))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    result.Add(Convert.ToString(reader.GetValue(0), System.Globalization.CultureInfo.InvariantCulture));
            return result.ToArray();
        }

        protected static long Count(string file, string table)
        {
            return (long)Scalar(file, "SELECT COUNT(*) FROM " + table);
        }

        private static SQLiteCommand Command(SQLiteConnection connection, string sql, object[] values)
        {
            connection.Open();
            var command = new SQLiteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            return command;
        }

        /// <summary>A file that exists, for the clear-down jobs.</summary>
        protected string ExistingFile(string name)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllText(path, "");
            return path;
        }

        public void Dispose()
        {
            Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess = false;
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
