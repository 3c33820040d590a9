using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static Backend.Tests.Service.ServiceRig;

namespace Backend.Tests.Service
{
    /// <summary>
    /// The branches and error paths the jobs rest on. Also mended and caught elsewhere: the
    /// constructor (every rig creates the service; Mono's ServiceController threw there), the
    /// second pass's direction (the change-sync job, movie 9), the clear-down arrays (the
    /// maintenance job, four client databases).
    /// </summary>
    [Collection("MediaSyncService")]
    public class ServiceFaultTests
    {
        /// <summary>Stored folder names use "/" here; they were rewritten with "\" and never matched.</summary>
        [Fact]
        public void Folder_names_match_on_this_platform_so_the_changed_folder_is_left_out()
        {
            using (var rig = new ServiceRig())
            {
                string a = Db(rig.A, NonPrimary), b = Db(rig.B, NonPrimary);
                Assert.True(rig.Service.Verify());
                using (new FileStream(a, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Assert.False((bool)rig.Service.Call("IsLocked", rig.A, NonPrimary + ".db3"));
                    Assert.True((bool)rig.Service.Call("IsLocked", rig.B, NonPrimary + ".db3"));
                }
                Exec(a, "INSERT INTO favoriteChannel (channelName) VALUES ('BBC One')");
                long size = new FileInfo(a).Length;
                rig.Service.Call("DistributeVideo", a, rig.A + "\\" + NonPrimary + ".db3");
                Assert.Equal(size, new FileInfo(a).Length);
                Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(b));

                // A second change in the same folder still finds it among the client folders.
                Exec(b, "INSERT INTO favoriteChannel (channelName) VALUES ('ITV')");
                rig.Service.Changed(rig.B, NonPrimary + ".db3");
                Assert.Equal(2, Rows(a, "SELECT channelName FROM favoriteChannel").Count);
            }
        }

        /// <summary>
        /// One write raises several Changed events on several threads: their passes must not
        /// overlap, nor may a waiting one clear the fields the running one uses.
        /// </summary>
        [Fact]
        public void Change_passes_on_several_watcher_threads_run_one_after_another()
        {
            using (var rig = new ServiceRig())
            {
                rig.AddMovie(rig.A, 1);
                rig.AddMovie(rig.B, 2);
                foreach (string db in new[] { "FanartHandler", "FolderDatabase3", "VideoDatabaseV5" }) File.Copy(Db(rig.A, db), Db(rig.Sync, db));
                Assert.True(rig.Service.Verify());

                // The second event arrives while the first pass runs, as when one write raises several.
                var first = new Thread(() => rig.Service.Changed(rig.B, "VideoDatabaseV5.db3"));
                first.Start();
                for (var until = DateTime.Now.AddSeconds(10); !(bool)rig.Service.Get("_isRunningChanged") && DateTime.Now < until; ) Thread.Sleep(5);
                var second = new Thread(() => rig.Service.Changed(rig.B, "VideoDatabaseV5.db3"));
                second.Start();
                first.Join();
                second.Join();

                var requests = rig.Log().Where(e => e.Item2.Contains("received a request")).Select(e => e.Item1).ToList();
                Assert.Equal(2, requests.Count);
                Assert.True(requests[1] - requests[0] >= TimeSpan.FromSeconds(4), "the second pass started while the first ran");
                Assert.DoesNotContain("failed", rig.LogText);
                Assert.Equal(new long[] { 1, 2 }, Movies(rig.A));
                Assert.False((bool)rig.Service.Get("_isRunningChanged"));
            }
        }

        [Fact]
        public void A_change_pass_waits_while_maintenance_or_the_queue_runs()
        {
            using (var rig = new ServiceRig())
            {
                Assert.True(rig.Service.Verify());
                rig.Service.Set("_isRunningQueue", true);
                var pass = new Thread(() => rig.Service.Changed(rig.B, NonPrimary + ".db3"));
                pass.Start();
                Assert.False(pass.Join(2000));
                Assert.DoesNotContain("received a request", rig.LogText);
                rig.Service.Set("_isRunningQueue", false);
                Assert.True(pass.Join(15000));
                Assert.Contains("received a request", rig.LogText);
            }
        }

        /// <summary>
        /// Each change clears down every primary group in the sync folder: without the sync copy of
        /// one, the pass fails, is logged, and the worker stops (the process stays, as mono-service's
        /// ServiceController cannot stop it).
        /// </summary>
        [Fact]
        public void A_failing_change_pass_is_logged_and_ends_the_worker()
        {
            using (var rig = new ServiceRig())
            {
                File.Delete(Db(rig.Sync, "MusicDatabaseV13"));
                rig.AddMovie(rig.A, 1);
                rig.Service.Start();
                Assert.True(WaitFor(() => rig.Service.Watched?.Length == 2, 30));
                Exec(Db(rig.A, "VideoDatabaseV5"), "UPDATE movie SET watched = 1");
                Assert.True(WaitFor(() => rig.LogText.Contains("OnChanged has failed") && !rig.Service.WorkerAlive));
                Assert.Contains("PurgeOrphanedMusicData", rig.LogText);
            }
        }
    }
}
