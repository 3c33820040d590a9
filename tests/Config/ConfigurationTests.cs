using System;
using System.IO;
using System.Linq;
using Dorsavan.MediaServicesConfiguration.Common;
using Microsoft.Win32;
using Xunit;
using MSStorage = Dorsavan.MediaServicesConfiguration.Storage.StorageHelper;
using MDStorage = Dorsavan.MediaDatabase.Storage.StorageHelper;

namespace Backend.Tests.Config
{
    /// <summary>
    /// The configuration program's view models (003, 006) cannot be made under Mono: each holds
    /// fields of PresentationFramework types (Grid, TextBlock), so they are not loaded here. These
    /// tests run the non-WPF code their jobs call: 004, 005, 013's file copy and 015's client
    /// registry on the shipped template.
    /// </summary>
    [Collection("StorageHelper")]
    public class ConfigurationTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "cfg-" + Guid.NewGuid().ToString("N"));
        private readonly GlobalMethodClass media = new GlobalMethodClass();
        private readonly Dorsavan.Global.GlobalMethodClass global = new Dorsavan.Global.GlobalMethodClass();

        public ConfigurationTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        [Fact]
        public void A_menu_command_opens_the_screen_its_description_names()
        {
            // RunLoadProcess passes GetDescription(MediaFunction.X); LoadProcess and Help read it
            // back as PropOption.
            foreach (MediaFunction f in Enum.GetValues(typeof(MediaFunction)))
                Assert.Equal((int)f, MSStorage.GetEnumValue<MediaFunction>(MSStorage.GetDescription(f)));
            Assert.Equal("Media Sync Service Configuration", MSStorage.GetDescription(MediaFunction.MediaSyncService));
            // No screen open: PropOption 0, the general help topic.
            Assert.Equal(0, MSStorage.GetEnumValue<MediaFunction>("Something else"));
        }

        [Fact]
        public void Each_screen_finds_its_service_by_the_service_name()
        {
            // 017 runs as ServiceName "Media Sync Service"; its screen opens its controller by this.
            Assert.Equal("Media Sync Service", MSStorage.GetDescription(MediaServices.MediaSyncService));
            Assert.Equal("Media Library Service", MSStorage.GetDescription(MediaServices.MediaLibraryService));
            Assert.Equal("Media Service", MSStorage.GetDescription(MediaServices.MediaService));
            Assert.Equal("Media Database Backup Service", MSStorage.GetDescription(MediaServices.MediaDatabaseBackupService));
        }

        [Fact]
        public void The_service_folder_comes_from_its_ImagePath_and_an_unregistered_service_throws()
        {
            string name = "cfg-test-" + Guid.NewGuid().ToString("N");
            string path = @"SYSTEM\CurrentControlSet\Services\" + name;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
                key.SetValue("ImagePath", "\"C:\\Program Files\\Media\\Dorsavan.MediaSyncService.exe\"");
            try
            {
                Assert.Equal(@"C:\Program Files\Media", media.GetWindowsServicePath(name));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(path);
            }
            // The view models catch this and leave the controller null: the menu item is disabled.
            Assert.Throws<NullReferenceException>(() => media.GetWindowsServicePath(name));
        }

        [Fact]
        public void Linked_connections_are_switched_on_once_and_an_existing_value_is_kept()
        {
            const string path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
                key.DeleteValue("EnableLinkedConnections", false);
            media.SetEnableLinkedConnections();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true))
            {
                Assert.Equal(1, Convert.ToInt32(key.GetValue("EnableLinkedConnections")));
                key.SetValue("EnableLinkedConnections", 0);
            }
            media.SetEnableLinkedConnections();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true))
            {
                Assert.Equal(0, Convert.ToInt32(key.GetValue("EnableLinkedConnections")));
                key.DeleteValue("EnableLinkedConnections");
            }
        }

        [Theory]
        [InlineData("alex@example.com", true)]
        [InlineData("alex.sample+tv@mail.example.co.uk", true)]
        [InlineData("alex@", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void Email_addresses_are_checked_before_a_save(string address, bool valid)
        {
            Assert.Equal(valid, media.EmailValidate(address));
        }

        [Fact]
        public void A_create_command_reports_a_missing_template_and_copies_a_present_one()
        {
            string target = Path.Combine(dir, "MpTvClient.db3");
            Assert.False(global.CopyFile(new FileInfo(Path.Combine(dir, "missing.db3")), target));
            Assert.False(File.Exists(target));

            var template = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MpTvClient.db3"));
            Assert.True(global.CopyFile(template, target));
            Assert.Equal(template.Length, new FileInfo(target).Length);
        }

        [Fact]
        public void A_created_video_database_is_opened_and_written_by_SetVideo()
        {
            // CreateVideoDatabase copies the template, points VideoDatabaseV5 at the copy and runs
            // SetVideo (nothing extracted yet) before sending the file to the client folders.
            string video = Path.Combine(dir, "VideoDatabaseV5.db3");
            Assert.True(global.CopyFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoDatabaseV5.db3")), video));
            MDStorage.VideoDatabaseV5 = video;
            Assert.True(new Dorsavan.MediaDatabase.DataManager.GlobalMethodClass().SetVideo());
            Assert.False(MDStorage.IsBatchProcess);
        }

        [Fact]
        public void A_created_client_database_holds_what_Add_registers_for_the_service()
        {
            string client = Path.Combine(dir, "MpTvClient.db3");
            Assert.True(global.CopyFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MpTvClient.db3")), client));
            MDStorage.MpTvClientDatabase = client;
            var dm = new Dorsavan.MediaDatabase.DataManager.GlobalMethodClass();
            Assert.Empty(dm.GetClientFolders());

            // As the Media Sync screen's Add does for a picked client video database.
            var video = new FileInfo(Path.Combine(dir, "client1", "VideoDatabaseV5.db3"));
            Assert.Null(dm.GetClientFolder(video.DirectoryName));
            dm.SetClientFolder(video.DirectoryName);
            dm.SetClientDatabase(video.Name, 1);
            dm.SetClientDatabase("FanartHandler.db3", 1);
            dm.SetClientDatabase("FolderDatabase3.db3", 1);

            // What the service's VerifyConfiguration reads: the video group, all primary.
            Assert.Equal(new[] { video.DirectoryName }, dm.GetClientFolders().Select(f => f.folderName));
            var databases = dm.GetClientDatabases();
            Assert.Equal(new[] { "FanartHandler.db3", "FolderDatabase3.db3", "VideoDatabaseV5.db3" }, databases.Select(d => d.databaseName));
            Assert.All(databases, d => Assert.Equal(1, d.isPrimary));

            // Remove takes the folder off; the database name stays for the other folders.
            Assert.True(dm.RemoveClientFolder(video.DirectoryName));
            Assert.Empty(dm.GetClientFolders());
            Assert.Equal(3, dm.GetClientDatabases().Count);
        }
    }
}
