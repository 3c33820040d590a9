using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static Backend.Tests.Service.ServiceRig;

namespace Backend.Tests.Service
{
    /// <summary>One test per job of the Media Sync Service, each on a sample setup (see ServiceRig).</summary>
    [Collection("MediaSyncService")]
    public class ServiceJobTests
    {
        private const string Video = "VideoDatabaseV5";

        [Fact]
        public void Start_checks_settings_and_registry_then_watches_each_client_folder()
        {
            // On the shipped configuration file, its connection strings as they are and ClientDatabase
            // in the rig's folder: the start depends on the appSettings only.
            using (var rig = new ServiceRig())
            {
                rig.Service.Start();
                Assert.True(WaitFor(() => rig.Service.Watched?.Length == 2, 30));
                Assert.Equal(new[] { rig.A, rig.B }, rig.Service.Watched.OrderBy(p => p));
                Assert.True(rig.Service.WorkerAlive);
                Assert.Empty(rig.Log());
            }
        }

        [Fact]
        public void Start_with_invalid_settings_logs_each_and_does_no_work()
        {
            var settings = new Dictionary<string, string> { ["IntervalSeconds"] = "0", ["FolderQueue"] = "" };
            using (var rig = new ServiceRig(settings: settings, windowsMajor: 5))
            {
                rig.Service.Start();
                Assert.True(WaitFor(() => !rig.Service.WorkerAlive, 30));
                string log = rig.LogText;
                Assert.Contains("IntervalSeconds parameter is invalid", log);
                Assert.Contains("FolderQueue parameter is invalid", log);
                Assert.Contains("only certified for Windows 7 or later", log);
                Assert.Contains("The Media Sync Service configuration is invalid.", log);
                Assert.Null(rig.Service.Watched);
            }
        }

        [Fact]
        public void Change_sync_seeds_the_sync_folder_then_merges_both_ways_and_sends_to_the_other_folders()
        {
            using (var rig = new ServiceRig())
            {
                rig.AddMovie(rig.A, 1);
                rig.AddMovie(rig.B, 2);
                rig.Service.Start();
                Assert.True(WaitFor(() => rig.Service.Watched?.Length == 2, 30));

                // First change of the video group: clientA's files seed the sync folder and go to clientB.
                Exec(Db(rig.A, Video), "UPDATE movie SET watched = 1 WHERE idMovie = 1");
                Assert.True(rig.Quiet(() => Movies(rig.B).SequenceEqual(new long[] { 1 })));
                Assert.Equal(new long[] { 1 }, Movies(rig.Sync));
                Assert.Contains("received a request from\n" + rig.A + "\nDatabase: " + Video + ".db3", rig.LogText);

                // Movie 9 is held only by the sync copy, movie 10 is new in clientB (ids grow: the
                // sync reads only the files above the target's highest id). clientB is merged into
                // the sync copy, the sync copy back into clientB, and clientB goes to clientA.
                rig.AddMovie(rig.Sync, 9);
                rig.AddMovie(rig.B, 10);
                Assert.True(rig.Quiet(() => Movies(rig.A).SequenceEqual(new long[] { 1, 9, 10 })), "clientA: " + string.Join(",", Movies(rig.A)));
                Assert.Equal(new long[] { 1, 9, 10 }, Movies(rig.B));
                Assert.Equal(new long[] { 1, 9, 10 }, Movies(rig.Sync));
                Assert.Equal(1L, Rows(Db(rig.A, Video), "SELECT watched FROM movie WHERE idMovie = 1").Single());
                Assert.DoesNotContain("failed", rig.LogText);
            }
        }

        [Fact]
        public void Change_sync_copies_a_non_primary_database_as_it_is_or_queues_it_when_locked_elsewhere()
        {
            using (var rig = new ServiceRig())
            {
                string a = Db(rig.A, NonPrimary), b = Db(rig.B, NonPrimary);
                Assert.True(rig.Service.Verify());
                Exec(b, "INSERT INTO favoriteChannel (channelName) VALUES ('BBC One')");
                rig.Service.Changed(rig.B, NonPrimary + ".db3");
                Assert.Equal(File.ReadAllBytes(b), File.ReadAllBytes(a));

                Exec(b, "INSERT INTO favoriteChannel (channelName) VALUES ('ITV')");
                using (new FileStream(a, FileMode.Open, FileAccess.Read, FileShare.None))
                    rig.Service.Changed(rig.B, NonPrimary + ".db3");
                Assert.Equal(File.ReadAllBytes(b), File.ReadAllBytes(Db(rig.Queue, NonPrimary)));
                Assert.Single(Rows(a, "SELECT channelName FROM favoriteChannel"));
                Assert.DoesNotContain("failed", rig.LogText);
            }
        }

        /// <summary>
        /// What the worker loop runs for maintenance: its slot test, the wake-up request (to the
        /// stand-in), and ProcessClearDownDB at the slot, here on fewer than five client
        /// databases. The loop's 70-second waits around them are left to the README's run.
        /// </summary>
        [Fact]
        public void Maintenance_clears_down_the_first_client_folder_and_sends_what_changed()
        {
            using (var rig = new ServiceRig(new[] { "FanartHandler", "FolderDatabase3", Video, NonPrimary }))
            {
                Assert.True(rig.Service.Verify());
                Assert.True((bool)rig.Service.Call("IsDivisible", 10, 5, 15));
                Assert.False((bool)rig.Service.Call("IsDivisible", 11, 5, 15));
                Dorsavan.WakeUp.WakeUpClass.LogFile = Path.Combine(rig.Root, "WakeUpTimes.txt");
                var wake = new System.DateTime(2026, 1, 2, 12, 59, 0);
                new Dorsavan.WakeUp.WakeUpClass().SetWakeUpTime(wake);
                Assert.Equal("2026-01-02 12:59:00", File.ReadAllText(Dorsavan.WakeUp.WakeUpClass.LogFile).Trim());
                Assert.Equal(wake, Dorsavan.WakeUp.WakeUpClass.Requested.Last());
                rig.AddMovie(rig.A, 1);
                rig.AddMovie(rig.A, 2, fileExists: false);
                Thread.Sleep(1100); // so the clear-down's write moves the last-write time

                rig.Service.Call("ProcessClearDownDB");
                Assert.Equal(new long[] { 1 }, Movies(rig.A));
                Assert.Equal(new long[] { 1 }, Movies(rig.B));
                Assert.Contains("has cleared down the client databases", rig.LogText);
                Assert.DoesNotContain("failed", rig.LogText);
                Assert.False((bool)rig.Service.Get("_stopping"));
            }
        }

        [Fact]
        public void Queue_merges_each_queued_database_with_the_sync_copy_and_sends_it_to_every_folder()
        {
            using (var rig = new ServiceRig())
            {
                rig.AddMovie(rig.A, 1);
                rig.AddMovie(rig.B, 2);
                foreach (string db in new[] { "FanartHandler", "FolderDatabase3", Video }) File.Copy(Db(rig.A, db), Db(rig.Sync, db));
                rig.AddMovie(rig.Sync, 9);
                File.Copy(Db(rig.B, Video), Db(rig.Queue, Video));
                Exec(Db(rig.B, NonPrimary), "INSERT INTO favoriteChannel (channelName) VALUES ('BBC One')");
                File.Copy(Db(rig.B, NonPrimary), Db(rig.Queue, NonPrimary));
                Assert.True(rig.Service.Verify());

                rig.Service.Call("ProcessQueue");
                Assert.Equal(new long[] { 1, 2, 9 }, Movies(rig.A));
                Assert.Equal(new long[] { 1, 2, 9 }, Movies(rig.B));
                Assert.Equal(File.ReadAllBytes(Db(rig.B, NonPrimary)), File.ReadAllBytes(Db(rig.A, NonPrimary)));
                Assert.Empty(Directory.GetFiles(rig.Queue));
                Assert.Contains("has processed the queue", rig.LogText);
                Assert.DoesNotContain("failed", rig.LogText);
            }
        }

        /// <summary>mono-service calls OnPause on SIGUSR1, OnContinue on SIGUSR2 and OnStop on SIGTERM.</summary>
        [Fact]
        public void Pause_continue_and_stop()
        {
            using (var rig = new ServiceRig())
            {
                rig.Service.Start();
                Assert.True(WaitFor(() => rig.Service.Watched?.Length == 2, 30));
                rig.Service.Pause();
                Thread.Sleep(1500);
                Assert.True(rig.Service.WorkerAlive);
                rig.Service.Continue();
                Assert.False((bool)rig.Service.Get("_pausing"));
                rig.Service.Pause();
                rig.Service.Stop();
                Assert.True(WaitFor(() => !rig.Service.WorkerAlive, 10));
                Assert.Empty(rig.Log());
            }
        }
    }
}
