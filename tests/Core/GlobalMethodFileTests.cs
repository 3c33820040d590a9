/*
 * Exercises the file and folder helpers of GlobalMethodClass against a fresh folder under the
 * system temp path, which the constructor creates and Dispose deletes with all its contents, so
 * each test starts empty and leaves nothing behind. Put writes a file at a path relative to that
 * folder, creating its parent folders first, and returns the full path. P turns a relative path
 * into a full one for the calls and assertions. xUnit makes a new instance for each test, so g and
 * root are not shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorsavan.Global;
using Xunit;

namespace Backend.Tests.Core
{
    // The members that read NTFS access rules (FileDirectorySearch, FileDirectoryPrint,
    // FileDirectoryRename, FileDirectoryEmpty, FileDelete) are Windows-only: Mono throws
    // PlatformNotSupportedException from GetAccessControl, so they are not run here.
    public class GlobalMethodFileTests : IDisposable
    {
        private readonly GlobalMethodClass g = new GlobalMethodClass();
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no dashes, so separate runs and test
        /// classes get separate folders.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "core_files_" + Guid.NewGuid().ToString("N"));

        public GlobalMethodFileTests() { Directory.CreateDirectory(root); }

        /// <summary>
        /// The Exists check keeps Dispose from throwing if the folder is already gone; the true
        /// argument deletes subfolders and files with it.
        /// </summary>
        public void Dispose() { if (Directory.Exists(root)) Directory.Delete(root, true); }

        private string P(string relative) { return Path.Combine(root, relative); }

        private string Put(string relative, string text = "x")
        {
            string path = P(relative);
            // GetDirectoryName gives the parent folder, for example root/src/sub for
            // "src/sub/b.DB3"; CreateDirectory does nothing when the folder exists, so several
            // Puts into one folder work.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void FileDirectoryCopy_CopiesFilesOfTheExtensionThroughSubfoldersExceptExcluded()
        {
            // Five cases: a db3 file at top level, one in a subfolder with an upper-case
            // extension, a txt file that must be skipped, and two db3 files under excluded
            // folders, one of which differs from its list entry only in case (Temp against temp).
            Put("src/a.db3"); Put("src/c.txt"); Put("src/sub/b.DB3"); Put("src/skip/d.db3"); Put("src/Temp/e.db3");

            // The extension is given without a dot and the excluded folder names as one
            // comma-separated string; the assertions expect both to match regardless of case and
            // subfolders to keep their relative paths.
            g.FileDirectoryCopy(P("src"), P("dst"), "db3", "skip,temp", true, true);

            Assert.True(File.Exists(P("dst/a.db3")));
            Assert.True(File.Exists(P("dst/sub/b.DB3")));
            Assert.False(File.Exists(P("dst/c.txt")));
            // The excluded folders must not even be created in the destination, not just left
            // empty.
            Assert.False(Directory.Exists(P("dst/skip")));
            Assert.False(Directory.Exists(P("dst/Temp")));
        }

        [Fact]
        public void FileDirectoryCopy_WithPurgeReplacesAFileTheDestinationHolds()
        {
            // Both sides hold b.txt with different text, so the read below tells whether the copy
            // replaced the file the destination already had.
            Put("src/b.txt", "new"); Put("dst/b.txt", "old");

            // Empty extension and exclusion strings in the seven-argument overload; the txt file
            // is still copied, so an empty extension does not filter it out.
            g.FileDirectoryCopy(P("src"), P("dst"), "", "", true, false, false);

            Assert.Equal("new", File.ReadAllText(P("dst/b.txt")));
        }

        [Fact]
        public void FileDirectoryCopy_MissingSourceThrows()
        {
            // A source folder that does not exist is expected to raise ArgumentException through
            // the five-argument overload.
            Assert.Throws<ArgumentException>(() => g.FileDirectoryCopy(P("none"), P("dst"), "", false, true));
        }

        [Fact]
        public void CopyFile_OverwritesTheTarget()
        {
            string from = Put("from.db3", "new");
            string to = Put("to.db3", "old");

            // The source is passed as a FileInfo and the target as a path, with success reported
            // as a bool; the target already holds other text, so the text check proves it was
            // overwritten.
            Assert.True(g.CopyFile(new FileInfo(from), to));
            Assert.Equal("new", File.ReadAllText(to));
        }

        [Fact]
        public void IsFileLocked_TrueWhileOpenedWithoutSharingOrMissing()
        {
            string path = Put("lock.db3");
            var file = new FileInfo(path);

            // FileShare.None holds the file exclusively, so any other open of it fails while this
            // stream is alive, and IsFileLocked must report that as locked.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.True(g.IsFileLocked(file));
            }
            // Once the using block disposes the stream, the same file reads as not locked.
            Assert.False(g.IsFileLocked(file));
            // A file that does not exist also counts as locked, so a true result alone cannot tell
            // a missing file from a busy one.
            Assert.True(g.IsFileLocked(new FileInfo(P("missing.db3"))));
        }

        [Fact]
        public void FileDirectoryDelete_DeletesOnlyTheExtensionAtEveryLevel()
        {
            // a.tmp and sub/b.TMP should go and a.txt should stay; the upper-case TMP checks that
            // the extension match ignores case.
            Put("a.tmp"); Put("a.txt"); Put("sub/b.TMP");

            g.FileDirectoryDelete(root, "tmp", true);

            // Comparing the full list of files left at every depth proves nothing else was
            // deleted; GetFiles lists only files, so the now-empty sub folder does not affect the
            // result.
            Assert.Equal(new[] { P("a.txt") }, Directory.GetFiles(root, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void FileDirectoryDeleteExtension_MatchesFromTheFirstDot()
        {
            Put("a.tar.gz"); Put("b.gz");

            // With "tar.gz", a.tar.gz is deleted while b.gz stays, because the text after b.gz's
            // first dot is only "gz"; the match starts at the first dot, not the last one that
            // Path.GetExtension would use.
            g.FileDirectoryDeleteExtension(root, "tar.gz", false);

            Assert.Equal(new[] { P("b.gz") }, Directory.GetFiles(root));
        }

        [Fact]
        public void DirectoryDelete_RemovesTheTreeOrOnlyTheFilesWhenNotRecursive()
        {
            Put("tree/a.txt"); Put("tree/sub/b.txt"); Put("flat/c.txt"); Put("flat/keep/d.txt");

            // tree goes with its subfolder, while flat loses only its own files; keep and its
            // d.txt survive because that call is not recursive.
            g.DirectoryDelete(P("tree"), true);
            g.DirectoryDelete(P("flat"), false);

            Assert.False(Directory.Exists(P("tree")));
            Assert.Empty(Directory.GetFiles(P("flat")));
            Assert.True(File.Exists(P("flat/keep/d.txt")));
            // Deleting the removed tree a second time is expected to raise ArgumentException
            // rather than do nothing.
            Assert.Throws<ArgumentException>(() => g.DirectoryDelete(P("tree"), true));
        }

        [Fact]
        public void FileSearchAndFileReplace_WorkOnTheFileText()
        {
            string path = Put("notes.txt", "one two two");

            // FileSearch reports whether the text appears anywhere in the file.
            Assert.True(g.FileSearch(path, "two"));
            Assert.False(g.FileSearch(path, "three"));

            // Every occurrence is replaced, not just the first: "one two two" becomes "one 2 2".
            g.FileReplace(path, "two", "2");

            Assert.Equal("one 2 2", File.ReadAllText(path));
            // Only notes.txt remains in the folder, so the replace leaves no extra file beside it.
            Assert.Equal(new[] { path }, Directory.GetFiles(root));
        }

        [Fact]
        public void FileDirectoryFindFile_LooksInSubfoldersOnlyWhenRecursive()
        {
            Put("sub/deep.txt");

            // root itself holds no file, only the sub folder, so the non-recursive search returns
            // null and the recursive one finds deep.txt.
            Assert.Null(g.FileDirectoryFindFile(root, false));
            Assert.Equal("deep.txt", g.FileDirectoryFindFile(root, true).Name);
        }

        [Fact]
        public void FindFilenameUniqueKey_AddsDashesBeforeTheExtensionUntilUnused()
        {
            // The keys are the names already taken; the values are empty and play no part.
            var names = new SortedDictionary<string, string> { { "a.txt", "" }, { "a-.txt", "" }, { "readme", "" } };

            Assert.Equal("b.txt", g.FindFilenameUniqueKey("b.txt", names));
            // a.txt and a-.txt are both taken, so dashes go before the extension until a name is
            // free: a-.txt is taken, a--.txt is not.
            Assert.Equal("a--.txt", g.FindFilenameUniqueKey("a.txt", names));
            // A name with no extension gets its dash at the end.
            Assert.Equal("readme-", g.FindFilenameUniqueKey("readme", names));
        }

        [Fact]
        public void FindFilenameUniqueKey_OfAFileUpperCasesTheExtensionAndTakesNamesWithoutOne()
        {
            var names = new SortedDictionary<string, string> { { "a.txt", "" }, { "readme", "" } };

            // The FileInfo overload returns the extension upper-cased, giving a-.TXT for a taken
            // a.txt, while readme, which has no extension, becomes readme-.
            Assert.Equal("a-.TXT", g.FindFilenameUniqueKey(new FileInfo(Put("a.txt")), names));
            Assert.Equal("readme-", g.FindFilenameUniqueKey(new FileInfo(Put("readme")), names));
        }
    }
}
