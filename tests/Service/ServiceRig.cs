using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Backend.Tests.Service
{
    /// <summary>The service tests change process-wide environment variables, so they run one at a time.</summary>
    [CollectionDefinition("MediaSyncService")]
    public class MediaSyncServiceCollection { }

    /// <summary>
    /// A sample setup in a temp folder and one Media Sync Service over it, hosted as mono-service
    /// hosts it: in its own AppDomain, whose configuration file is the shipped one with the
    /// settings below, and driven through OnStart, OnPause, OnContinue and OnStop. Its event log
    /// (MONO_EVENTLOG_TYPE) and registry (MONO_REGISTRY_PATH, a copy of stubs/registry) are in the
    /// temp folder too.
    /// MONO_IOMAP=all comes from Backend.Tests.runsettings.
    /// Layout: MpTvClient.db3, clientA/, clientB/, sync/, queue/, media/ (the files the
    /// databases name), eventlog/, registry/.
    /// </summary>
    public sealed class ServiceRig : IDisposable
    {
        public static readonly string[] Primary = { "FanartHandler", "FolderDatabase3", "MusicDatabaseV13", "PictureDatabase", "VideoDatabaseV5" };
        public const string NonPrimary = "MpConsolidatedSchedule";

        public readonly string Root = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
        public string A => Path.Combine(Root, "clientA");
        public string B => Path.Combine(Root, "clientB");
        public string Sync => Path.Combine(Root, "sync");
        public string Queue => Path.Combine(Root, "queue");
        public string Media => Path.Combine(Root, "media") + "/";
        public ServiceDriver Service { get; private set; }

        /// <summary>
        /// Registers the given databases (all five primary ones and the non-primary one unless
        /// told), makes them in both client folders, and the music and picture ones, empty, in
        /// the sync folder. Maintenance and queue slots are set half an hour away.
        /// </summary>
        public ServiceRig(IEnumerable<string> databases = null, Dictionary<string, string> settings = null, int windowsMajor = 10)
        {
            var dbs = (databases ?? Primary.Concat(new[] { NonPrimary })).ToList();
            foreach (string d in new[] { A, B, Sync, Queue, Media, Path.Combine(Root, "eventlog") }) Directory.CreateDirectory(d);
            string client = Path.Combine(Root, "MpTvClient.db3");
            Create(client, "MpTvClient");
            foreach (string db in dbs)
            {
                Exec(client, "INSERT INTO ClientDatabase (databaseName, isPrimary) VALUES (@p0, @p1)", db + ".db3", db == NonPrimary ? 0 : 1);
                Create(Db(A, db), db);
                Create(Db(B, db), db);
                if (db == "MusicDatabaseV13" || db == "PictureDatabase") Create(Db(Sync, db), db);
            }
            Exec(client, "INSERT INTO ClientFolder (folderName) VALUES (@p0), (@p1)", A, B);

            int offset = (120 - DateTime.Now.Minute - 30) % 60;
            var values = new Dictionary<string, string>
            {
                ["IntervalSeconds"] = "1", ["IntervalSecondsStartup"] = "1", ["IntervalMaintainDB"] = "60",
                ["IntervalProcessQueue"] = "60", ["OffSet"] = offset.ToString(), ["ClientDatabase"] = client,
                ["FolderSync"] = Sync, ["FolderQueue"] = Queue,
            };
            foreach (var kv in settings ?? new Dictionary<string, string>()) values[kv.Key] = kv.Value;
            // The shipped configuration file, with only its appSettings set, as the screen saves it.
            string config = Path.Combine(Root, "service.config");
            var shipped = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dorsavan.MediaSyncService.exe.config"));
            foreach (var kv in values)
                shipped.Root.Element("appSettings").Elements("add").Single(e => (string)e.Attribute("key") == kv.Key).SetAttributeValue("value", kv.Value);
            shipped.Save(config);

            string registry = Path.Combine(Root, "registry", "LocalMachine", "software", "microsoft", "windows nt", "currentversion");
            Directory.CreateDirectory(registry);
            File.WriteAllText(Path.Combine(registry, "values.xml"), File.ReadAllText(Path.Combine(RepoRoot(), "stubs", "registry", "LocalMachine", "software", "microsoft", "windows nt", "currentversion", "values.xml"))
                .Replace("type=\"int\">10<", $"type=\"int\">{windowsMajor}<").Replace(">6.3<", windowsMajor < 6 ? $">{windowsMajor}.1<" : ">6.3<"));

            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Root, "eventlog"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            var domain = AppDomain.CreateDomain("MediaSyncService", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            Service = (ServiceDriver)domain.CreateInstanceAndUnwrap(typeof(ServiceDriver).Assembly.FullName, typeof(ServiceDriver).FullName);
        }

        public static string Db(string folder, string name) => Path.Combine(folder, name + ".db3");

        /// <summary>A movie (path, movie, movieinfo and files rows) whose file exists in media/ unless told.</summary>
        public void AddMovie(string folder, int id, bool fileExists = true)
        {
            string file = "film" + id + ".mkv";
            if (fileExists) File.WriteAllText(Media + file, "");
            Exec(Db(folder, "VideoDatabaseV5"), "INSERT OR IGNORE INTO path (idPath, strPath) VALUES (1, @p0);"
                + "INSERT INTO movie (idMovie, idPath, watched, timeswatched, iduration, iwatchedPercent) VALUES (@p1, 1, 0, 0, 0, 0);"
                + "INSERT INTO movieinfo (idMovie, strTitle) VALUES (@p1, @p2);"
                + "INSERT INTO files (idFile, idPath, idMovie, strFilename) VALUES (@p1, 1, @p1, @p2)", Media, id, file);
        }

        public static long[] Movies(string folder) =>
            Rows(Db(folder, "VideoDatabaseV5"), "SELECT idMovie FROM movie ORDER BY idMovie").Select(Convert.ToInt64).ToArray();

        /// <summary>The event log's messages, oldest first, each with the time it was written.</summary>
        public List<Tuple<DateTime, string>> Log()
        {
            string dir = Path.Combine(Root, "eventlog", "Application");
            if (!Directory.Exists(dir)) return new List<Tuple<DateTime, string>>();
            return Directory.GetFiles(dir, "*.log").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(f => File.ReadAllText(f))
                .Where(text => text.Contains("TimeGenerated: ") && text.Contains("Message: ")).Select(text => Tuple.Create(
                    DateTime.ParseExact(text.Split('\n').First(l => l.StartsWith("TimeGenerated: ")).Substring(15).Trim(), "yyyyMMddHHmmssfff", null),
                    text.Substring(text.IndexOf("Message: ") + 9).Trim())).ToList();
        }

        public string LogText => string.Join("\n", Log().Select(e => e.Item2));

        /// <summary>Waits up to the given seconds for the condition; false when it never held.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 60)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); DateTime.Now < until; Thread.Sleep(200))
            {
                try { if (condition()) return true; } catch (IOException) { } catch (SQLiteException) { }
            }
            return condition();
        }

        /// <summary>
        /// Waits for the condition with no pass running for 6 seconds: one write raises several
        /// Changed events, and a waiting pass looks again only every 5 seconds.
        /// </summary>
        public bool Quiet(Func<bool> condition) =>
            WaitFor(() => condition() && !Service.Busy && !WaitFor(() => Service.Busy, 6) && condition(), 120);

        public static void Create(string file, string schema) =>
            Exec(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", schema + ".sql")));

        public static void Exec(string file, string sql, params object[] values)
        {
            using (var connection = Open(file, sql, values, out var command)) using (command) command.ExecuteNonQuery();
        }

        public static List<object> Rows(string file, string sql, params object[] values)
        {
            var rows = new List<object>();
            using (var connection = Open(file, sql, values, out var command)) using (command) using (var reader = command.ExecuteReader())
                while (reader.Read()) rows.Add(reader.GetValue(0));
            return rows;
        }

        private static SQLiteConnection Open(string file, string sql, object[] values, out SQLiteCommand command)
        {
            var connection = new SQLiteConnection("data source=" + file + ";Default Timeout=30");
            connection.Open();
            command = new SQLiteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
            return connection;
        }

        private static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "registry"))) dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            try
            {
                // A change event still waiting for its turn would log into the next rig's event
                // log (the log folder is process-wide), so the watchers are stopped and the passes
                // waited for.
                bool watching = Service.Watched?.Length > 0;
                Service.Stop();
                WaitFor(() => !Service.WorkerAlive, 10);
                if (watching)
                {
                    Service.Call("RaiseEvents", false);
                    Quiet(() => true);
                }
            }
            catch (Exception) { }
            // The domain is not unloaded: under Mono, EF6 then crashes building its model in the next one.
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Root, true); } catch (Exception) { }
        }
    }

    /// <summary>
    /// Lives in the service's AppDomain: creates Dorsavan.MediaSyncService.MediaSyncService and
    /// calls what the host calls (OnStart, OnPause, OnContinue, OnStop), or, for one job or
    /// branch, the service's own private method that its loop or watchers call.
    /// </summary>
    public class ServiceDriver : MarshalByRefObject
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly ServiceBase service = new Dorsavan.MediaSyncService.MediaSyncService();

        public override object InitializeLifetimeService() => null;

        public void Start() => Call("OnStart", new object[] { new string[0] });
        public void Pause() => Call("OnPause");
        public void Continue() => Call("OnContinue");
        public void Stop() => Call("OnStop");

        public bool WorkerAlive => Get("thStart") is Thread t && t.IsAlive;

        /// <summary>A change, maintenance or queue pass is running.</summary>
        public bool Busy => (bool)Get("_isRunningChanged") || (bool)Get("_isRunningMaintain") || (bool)Get("_isRunningQueue");

        /// <summary>The folders the watchers watch, for those raising events.</summary>
        public string[] Watched => (Get("fileWatcherList") as List<FileSystemWatcher>)?.Where(w => w.EnableRaisingEvents).Select(w => w.Path).ToArray();

        /// <summary>
        /// What OnStart's worker does before its loop, without the loop: the settings and
        /// registry check, and no watchers (so only the test's calls run).
        /// </summary>
        public bool Verify()
        {
            Set("fileWatcherList", new List<FileSystemWatcher>());
            return (bool)Call("VerifyConfiguration");
        }

        /// <summary>Raises the watcher callback for folder/name as a watcher thread does.</summary>
        public void Changed(string folder, string name) =>
            Call("OnChanged", this, new FileSystemEventArgs(WatcherChangeTypes.Changed, folder, name));

        public object Call(string method, params object[] args)
        {
            try { return FindMethod(method).Invoke(service, args); }
            catch (TargetInvocationException e) { throw new Exception(method + ": " + e.InnerException); }
        }

        public object Get(string field) => service.GetType().GetField(field, Any).GetValue(service);
        public void Set(string field, object value) => service.GetType().GetField(field, Any).SetValue(service, value);

        private MethodInfo FindMethod(string name)
        {
            for (Type t = service.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(name, Any | BindingFlags.DeclaredOnly);
                if (m != null) return m;
            }
            throw new MissingMethodException(name);
        }
    }
}
