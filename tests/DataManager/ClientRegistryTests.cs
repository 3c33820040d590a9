/*
 * Tests the registry of client databases and client folders. Before each test, a fresh SQLite file
 * is built from the MpTvClient schema and its path is stored in StorageHelper for the registry
 * methods to use. The single test goes through adding, case-insensitive lookup, name-ordered
 * listing, changing the primary flag and removing, first for databases and then for folders.
 */
using System.Linq;
using Dorsavan.MediaDatabase.Storage;
using Xunit;

namespace Backend.Tests.DataManager
{
    public class ClientRegistryTests : DbTest
    {
        public ClientRegistryTests()
        {
            StorageHelper.MpTvClientDatabase = Create("MpTvClient");
        }

        [Fact]
        public void Databases_and_folders_are_added_found_listed_and_removed_by_name_in_any_case()
        {
            var added = Gm.SetClientDatabase("Video", 1);
            Assert.True(added.idClientDatabase > 0);
            // Adding a name that is already present in another case returns the existing row
            // instead of a second one.
            Assert.Equal(added.idClientDatabase, Gm.SetClientDatabase("VIDEO", 0).idClientDatabase);
            Gm.SetClientDatabase("Music", 0);
            // The list is sorted by name, so Music comes first even though Video was added first.
            Assert.Equal(new[] { "Music", "Video" }, Gm.GetClientDatabases().Select(d => d.databaseName));
            Assert.Equal(1, Gm.GetClientDatabase("video").isPrimary);
            // The id overload changes the primary flag of that row and returns the row.
            Assert.Equal(0, Gm.SetClientDatabase(added.idClientDatabase, 0).isPrimary);
            // An id with no row gives null.
            Assert.Null(Gm.SetClientDatabase(999, 1));
            Assert.True(Gm.RemoveClientDatabase("VIDEO"));
            Assert.Null(Gm.GetClientDatabase("Video"));

            Gm.SetClientFolder("/media/b");
            Gm.SetClientFolder("/media/a");
            // /MEDIA/A matches /media/a, so no third folder is added and the list keeps the first
            // spelling.
            Gm.SetClientFolder("/MEDIA/A");
            Assert.Equal(new[] { "/media/a", "/media/b" }, Gm.GetClientFolders().Select(f => f.folderName));
            Assert.True(Gm.RemoveClientFolder("/MEDIA/B"));
            Assert.Null(Gm.GetClientFolder("/media/b"));
            Assert.NotNull(Gm.GetClientFolder("/Media/A"));
        }
    }
}
