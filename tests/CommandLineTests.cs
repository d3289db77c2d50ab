/*
 * Runs frmFMAD end to end as it would start from the command line, by setting Program.Args and
 * showing the form, then reading its txtOut box as the log. Each test builds a temp folder holding
 * two valid archives and one plain-text .gma, and checks what the form leaves on disk and in the
 * log. Passing "-delete_gma" is expected to remove only the archives that extracted, and a second
 * folder is expected to receive every archive. The last test lets the form close itself and checks
 * the eleven-step countdown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GmadConvGUI.Tests
{
    // Every test that sets the static Program.Args stays in this class, so none of them run in parallel.
    public class CommandLineTests
    {
        static string FolderWithArchives()
        {
            string Dir = Gma.NewFolder();
            Gma.Write(Path.Combine(Dir, "one.gma"), "One", "lua/one.lua", "1");
            Gma.Write(Path.Combine(Dir, "two.gma"), "Two", "two.txt", "2");
            // The test expects this file to be logged as not an addon, and to stay put when
            // extracted archives are deleted.
            File.WriteAllText(Path.Combine(Dir, "bad.gma"), "This is plain text, not an addon");
            return Dir;
        }

        // Shows the form, which converts on Load, and returns its log.
        static string LoadWith(params string[] Args)
        {
            Program.Args = Args;
            using (frmFMAD Form = new frmFMAD())
            {
                // Show raises Load, so the whole conversion has run before the log is read.
                Form.Show();
                // Find searches nested controls too; if no control is named txtOut, indexing [0]
                // throws.
                return Form.Controls.Find("txtOut", true)[0].Text;
            }
        }

        [Fact]
        public void ConvertsTheFolderThenDeletesEveryArchiveItExtracted()
        {
            string Dir = FolderWithArchives();

            string Log = LoadWith(Dir, "-delete_gma");

            Assert.Contains("File extraction for One was successful", Log);
            Assert.Contains("File extraction for Two was successful", Log);
            Assert.Contains("Error extracting " + Path.Combine(Dir, "bad.gma") + ". This is not an addon gma file", Log);
            Assert.Equal("1", File.ReadAllText(Path.Combine(Dir, "One", "lua", "one.lua")));
            Assert.Equal("2", File.ReadAllText(Path.Combine(Dir, "Two", "two.txt")));
            // Only bad.gma is left, because its extraction failed.
            Assert.Equal(new[] { Path.Combine(Dir, "bad.gma") }, Directory.GetFiles(Dir, "*.gma"));
        }

        [Fact]
        public void ConvertsTheFolderThenMovesEveryArchiveToTheDestination()
        {
            string Dir = FolderWithArchives();
            string Destination = Gma.NewFolder();
            // A file already named two.gma in the destination makes moving the source two.gma
            // fail.
            File.WriteAllText(Path.Combine(Destination, "two.gma"), "From an earlier run");

            string Log = LoadWith(Dir, Destination);

            Assert.True(Directory.Exists(Path.Combine(Dir, "One")));
            Assert.Equal(new[] { Path.Combine(Dir, "two.gma") }, Directory.GetFiles(Dir, "*.gma"));
            // bad.gma is moved too, although it never extracted.
            Assert.Equal(new[] { "bad.gma", "one.gma", "two.gma" }, Directory.GetFiles(Destination).Select(Path.GetFileName).OrderBy(Name => Name));
            Assert.Equal("From an earlier run", File.ReadAllText(Path.Combine(Destination, "two.gma")));
            Assert.Contains("Error moving " + Path.Combine(Dir, "two.gma"), Log);
            Assert.Contains("Closing press escape to cancel", Log);
        }

        [Fact]
        public void ClosesByItselfAfterTheCountdown()
        {
            Program.Args = new[] { FolderWithArchives() };
            frmFMAD Form = new frmFMAD();
            string Log = "";
            // Application.Run only returns after the form has closed, so the log is captured as it
            // closes.
            Form.FormClosed += (sender, e) => Log = Form.Controls.Find("txtOut", true)[0].Text;

            Application.Run(Form);

            for (int Count = 10; Count >= 0; Count--)
            {
                // The trailing CRLF keeps "Closing in 1" from matching inside "Closing in 10".
                Assert.Contains("Closing in " + Count + "\r\n", Log);
            }
        }
    }
}
