/*
 * Pins the string results of IOHelper's path functions, the file-name check and its repairing
 * counterpart, and the read-only directory test against a fresh temp folder and a system folder.
 */
using System.IO;
using pelvavio.IO;
using Xunit;

namespace pelvavio.Tests
{
    public class IOHelperTests
    {
        [Fact]
        public void PathHelpers_SplitAndJoinWindowsPaths()
        {
            Assert.Equal("c.txt", IOHelper.FileName(@"C:\a\c.txt"));
            Assert.Equal("c", IOHelper.FileName("c"));
            Assert.Equal("c", IOHelper.FileNameWithoutExt(@"C:\a\c.txt"));
            // The dot in the directory "a.b" is not taken as an extension; only the last path part
            // is trimmed.
            Assert.Equal("c", IOHelper.FileNameWithoutExt(@"C:\a.b\c"));
            Assert.Equal(@"C:\a\c.txt", IOHelper.JoinPath(@"C:\a", "c.txt"));
            // A backslash is added only when the directory lacks one, and a leading backslash on
            // the second part is kept, which doubles the separator.
            Assert.Equal(@"C:\a\c.txt", IOHelper.JoinPath(@"C:\a\", "c.txt"));
            Assert.Equal(@"C:\a\\c.txt", IOHelper.JoinPath(@"C:\a\", @"\c.txt"));
            Assert.Equal("x.txt", IOHelper.ReplaceExtension("x.doc", "*.txt"));
            // No dot is added: the ".txt" in "*.txt" gives "x.txt", while plain "txt" is appended
            // to give "xtxt".
            Assert.Equal("xtxt", IOHelper.ReplaceExtension("x", "txt"));
            Assert.Equal(".gz", IOHelper.GetExtension("a.tar.gz"));
            Assert.Equal("", IOHelper.GetExtension("a"));
            Assert.Equal("/a/b", IOHelper.DirectoryName("/a/b/c.txt"));
        }

        [Fact]
        public void IsFileNameValid_RefusesReservedNamesCharactersAndLength()
        {
            Assert.True(IOHelper.IsFileNameValid("report.txt"));
            // Reserved device names fail with any extension and in any letter case.
            Assert.False(IOHelper.IsFileNameValid("con.txt"));
            Assert.False(IOHelper.IsFileNameValid("Lpt1"));
            Assert.False(IOHelper.IsFileNameValid("a:b"));
            Assert.False(IOHelper.IsFileNameValid("a*b"));
            Assert.False(IOHelper.IsFileNameValid("a/b"));
            Assert.False(IOHelper.IsFileNameValid("a?b"));
            Assert.False(IOHelper.IsFileNameValid("a\"b"));
            // The length limit is exclusive: MAXPATH - 1 characters pass and MAXPATH characters
            // fail.
            Assert.True(IOHelper.IsFileNameValid(new string('a', IOHelper.MAXPATH - 1)));
            Assert.False(IOHelper.IsFileNameValid(new string('a', IOHelper.MAXPATH)));
        }

        [Fact]
        public void MakeFileNameValid_ReplacesForbiddenCharacters()
        {
            Assert.Equal("a_b_c", IOHelper.MakeFileNameValid(@"a/b\c"));
            // A '*' becomes a space and an underscore right before it is absorbed, so "a_*b" also
            // gives "a b"; trailing dots are stripped.
            Assert.Equal("a b", IOHelper.MakeFileNameValid("a*b"));
            Assert.Equal("a b", IOHelper.MakeFileNameValid("a_*b"));
            Assert.Equal("name", IOHelper.MakeFileNameValid("name..."));
            Assert.True(IOHelper.IsFileNameValid(IOHelper.MakeFileNameValid("x<y>z:|?\"")));
        }

        [Fact]
        public void IsReadOnlyDirectory_TellsWritableFromReadOnly()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                Assert.False(IOHelper.IsReadOnlyDirectory(Path.Combine(dir, "file.txt")));
                // Nobody, root included, creates files in /proc.
                Assert.True(IOHelper.IsReadOnlyDirectory(new DirectoryInfo("/proc/sys")));
            }
            finally
            {
                // The recursive delete runs even when an assertion fails, so no temp folder is
                // left behind.
                Directory.Delete(dir, true);
            }
        }
    }
}
