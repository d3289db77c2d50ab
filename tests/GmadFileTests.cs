/*
 * Tests that constructing a GmadFile extracts the archive at once, into a folder named after the
 * addon beside the file or into a given save folder, and writes an info.txt. Bad archives must
 * throw an Exception with a set message. Each rejected archive must also be left closed.
 */
using System;
using System.IO;
using Xunit;

namespace GmadConvGUI.Tests
{
    public class GmadFileTests
    {
        [Fact]
        public void ExtractsEveryEntryBesideTheArchiveWithInfo()
        {
            string Dir = Gma.NewFolder();
            Gma.Write(Path.Combine(Dir, "a.gma"), "My Addon", "lua/autorun/a.lua", "print(1)", "readme.txt", "hello");

            // Construction alone extracts; the object is not kept.
            new GmadFile(Path.Combine(Dir, "a.gma"));

            // The folder takes the addon's stored name, "My Addon", not the file name "a".
            string Out = Path.Combine(Dir, "My Addon");
            Assert.Equal("print(1)", File.ReadAllText(Path.Combine(Out, "lua", "autorun", "a.lua")));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(Out, "readme.txt")));
            string Info = File.ReadAllText(Path.Combine(Out, "info.txt"));
            Assert.Contains("\"name\" \"My Addon\"", Info);
            Assert.Contains("\"author_name\" \"My Addon author\"", Info);
            Assert.Contains("\"info\" \"My Addon description\"", Info);
        }

        [Fact]
        public void RejectsWhatIsNotAnAddonIsEmptyCutShortOrLeadsOutsideAndClosesIt()
        {
            string Dir = Gma.NewFolder();
            File.WriteAllText(Path.Combine(Dir, "not.gma"), "This is plain text, not an addon");
            Gma.Write(Path.Combine(Dir, "empty.gma"), "Empty");
            Gma.Write(Path.Combine(Dir, "evil.gma"), "Evil", "../../evil.txt", "x");
            Gma.Write(Path.Combine(Dir, "cut.gma"), "Cut", "a.txt", "aaaa");
            using (FileStream Cut = File.OpenWrite(Path.Combine(Dir, "cut.gma")))
            {
                // Dropping one byte leaves 3 of the 4 content bytes declared for a.txt.
                Cut.SetLength(Cut.Length - 1);
            }

            Assert.Equal("This is not an addon gma file", Assert.Throws<Exception>(() => new GmadFile(Path.Combine(Dir, "not.gma"))).Message);
            Assert.Equal("Addon file is empty", Assert.Throws<Exception>(() => new GmadFile(Path.Combine(Dir, "empty.gma"))).Message);
            Assert.Contains("outside the output folder", Assert.Throws<Exception>(() => new GmadFile(Path.Combine(Dir, "evil.gma"))).Message);
            // From the output folder Dir/Evil, "../../evil.txt" climbs to Dir/../evil.txt, which
            // must not have been written.
            Assert.False(File.Exists(Path.Combine(Dir, "..", "evil.txt")));
            Assert.Equal("Addon file is cut short", Assert.Throws<Exception>(() => new GmadFile(Path.Combine(Dir, "cut.gma"))).Message);

            // No rejected archive is left open, so each can be deleted or moved at once.
            foreach (string Archive in Directory.GetFiles(Dir, "*.gma"))
            {
                // FileShare.None makes this open throw an IOException while any other handle to
                // the file is still open.
                File.Open(Archive, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
            }
        }

        [Fact]
        public void WritesIntoTheGivenSaveDir()
        {
            string Dir = Gma.NewFolder();
            string SaveDir = Gma.NewFolder();
            Gma.Write(Path.Combine(Dir, "a.gma"), "Named", "b.txt", "bee");

            new GmadFile(Path.Combine(Dir, "a.gma"), SaveDir);

            Assert.Equal("bee", File.ReadAllText(Path.Combine(SaveDir, "b.txt")));
            Assert.True(File.Exists(Path.Combine(SaveDir, "info.txt")));
            // With a save folder given, entries go straight into it and no folder named after the
            // addon is made.
            Assert.False(Directory.Exists(Path.Combine(Dir, "Named")));
        }
    }
}
