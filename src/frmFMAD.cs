/*
 * Extracts addon archives to folders, driven from a small form. GmadFile does all its work in its
 * constructor: it checks the header, reads three strings and a file table, then reads each entry's
 * bytes in table order and writes them under an output folder along with an info.txt. The form
 * runs that for one chosen file or for every .gma in a folder, and appends progress to txtOut.
 * When the first command-line argument is an existing folder, that folder is converted on load.
 * The archives are then deleted or moved as the second argument says, and a timer countdown closes
 * the window unless Escape is held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace GmadConvGUI
{
    /// <summary>
    /// Reads an addon archive and extracts every entry to disk in a single pass during
    /// construction. It throws if the header check fails, if the table lists no files, or if an
    /// entry is cut short or leads outside the output folder.
    /// </summary>
    class GmadFile
    {
        /// <summary>
        /// One row of the archive's file table: the stored relative path and the byte length of its
        /// data.
        /// </summary>
        public struct AddonFile
        {
            public string Name;
            public UInt32 Size;
        }

        public string AddonName;
        public string AddonDesc;
        public string AddonAuthor;
        /// <summary>
        /// Filled in table order by Load, and that order is also the order in which entry data is
        /// read.
        /// </summary>
        public List<AddonFile> AddonFiles = new List<AddonFile>();

        public GmadFile(string Filename)
        {
            Load(Filename, "");
        }

        public GmadFile(string Filename, string SaveDir)
        {
            Load(Filename, SaveDir);
        }

        /// <summary>
        /// Reads characters one at a time until a zero character and returns them without the
        /// terminator. ReadChar decodes with the reader's encoding, and it throws if the stream
        /// ends before a zero is found.
        /// </summary>
        private string ReadString(BinaryReader Reader)
        {
            string Str = "";

            Char CurChar;

            while (true)
            {
                CurChar = Reader.ReadChar();

                if (CurChar == 0)
                {
                    break;
                }
                else
                {
                    Str = Str + CurChar;
                }
            }

            return Str;
        }

        /// <summary>
        /// Returns BaseDir\Name unnormalized, but only after checking that the resolved path stays
        /// under BaseDir. For example, base C:\out with "a\b.txt" resolves to C:\out\a\b.txt and
        /// passes. The name "..\x" resolves to C:\x, which lacks the C:\out\ prefix and throws.
        /// </summary>
        private static string CombineInside(string BaseDir, string Name)
        {
            string Combined = BaseDir + "\\" + Name;
            string FullBase = Path.GetFullPath(BaseDir + "\\");
            string FullPath = Path.GetFullPath(Combined);

            if (!FullPath.StartsWith(FullBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new System.Exception("Addon entry points outside the output folder: " + Name);
            }

            return Combined;
        }

        /// <summary>
        /// Reading is strictly sequential: header, three strings, file table, then the entry data
        /// back to back. A different order would misplace every later read.
        /// </summary>
        private void Load(string Filename, string SaveDir)
        {
            // Closed on leaving Load, also when it throws, so a rejected archive can still be
            // deleted or moved.
            using FileStream Input = new FileStream(Filename, FileMode.Open);

            BinaryReader Reader = new BinaryReader(Input);

            UInt32 ID;
            UInt32 FileNumber;
            string FileDir = Path.GetDirectoryName(Filename);

            ID = Reader.ReadUInt32();

            // The first four bytes, read as a little-endian UInt32, must equal this value.
            // Otherwise the archive is rejected before anything else is read.
            if (ID != 1145130311)
            {
                throw new System.Exception("This is not an addon gma file");
            }

            // Skips 18 bytes that are not read before the name strings.
            Input.Seek(18, SeekOrigin.Current);

            //Main data is all string based

            AddonName = ReadString(Reader);
            AddonDesc = ReadString(Reader);
            AddonAuthor = ReadString(Reader);

            Input.Seek(4, SeekOrigin.Current);

            //Files are next in order of importance

            while (true)
            {
                // Each table row opens with a 32-bit number, and zero ends the table. Other values
                // are not stored.
                FileNumber = Reader.ReadUInt32();

                if (FileNumber == 0)
                {
                    break;
                }

                AddonFile Addfile = new AddonFile();

                Addfile.Name = ReadString(Reader);
                Addfile.Size = Reader.ReadUInt32();

                AddonFiles.Add(Addfile);

                // Skips 8 bytes that follow the size in each row.
                Input.Seek(8, SeekOrigin.Current);
            }

            if (AddonFiles.Count < 1)
            {
                throw new System.Exception("Addon file is empty");
            }

            // With no folder given, output goes beside the archive in a folder named after the
            // addon. For example, C:\addons\x.gma with name "cars" gives C:\addons\cars.
            if (SaveDir == "")
            {
                SaveDir = CombineInside(FileDir, AddonName);
            }

            // Entry data follows the table with no separators, so each entry's table size alone
            // decides where the next one starts.
            foreach (AddonFile CurrentFile in AddonFiles)
            {
                Byte[] FileData = Reader.ReadBytes((int)CurrentFile.Size);

                // ReadBytes returns fewer bytes when the archive ends before the entry does.
                if (FileData.Length != CurrentFile.Size)
                {
                    throw new System.Exception("Addon file is cut short");
                }

                string OutPath = CombineInside(SaveDir, CurrentFile.Name);

                string OutFileDir = Path.GetDirectoryName(OutPath);

                // Creating the parent per entry also creates SaveDir itself, which info.txt below
                // relies on.
                if (!Directory.Exists(OutFileDir))
                {
                    Directory.CreateDirectory(OutFileDir);
                }

                FileStream Output = new FileStream(OutPath, FileMode.Create);

                BinaryWriter Writer = new BinaryWriter(Output);

                Writer.Write(FileData);

                Output.Close();
            }

            // Written after all entries, so it exists only when every entry was extracted.
            StreamWriter MakeInfo = new StreamWriter(SaveDir + "\\info.txt");
            MakeInfo.Write("\"AddonInfo\"\r\n{\r\n\t\"name\" \"" + AddonName + "\"\r\n\t\"author_name\" \"" + AddonAuthor + "\"\r\n\t\"info\" \"" + AddonDesc + "\"\r\n}");

            MakeInfo.Close();
            Reader.Close();
            Input.Close();
        }
    }

    public partial class frmFMAD : Form
    {
        public frmFMAD()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Errors appear in a message box. Only success is logged.
        /// </summary>
        private void btnConvertSingleFile_Click(object sender, EventArgs e)
        {
            if (OFD.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    new GmadFile(OFD.FileName);

                    txtOut.Text = txtOut.Text + "File extraction was successful\r\n";
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Stays null until ConvertDirectory finishes a folder, and is then replaced with that
        /// folder's matched files.
        /// </summary>
        string[] PreviouslyDoneFiles;
        /// <summary>
        /// Only added to in the shown code, so failures from earlier folders stay listed.
        /// </summary>
        List<string> FailedFiles = new List<string>();

        private void ConvertDirectory(string Dir)
        {
            // Only the top folder is searched.
            string[] Files = Directory.GetFiles(Dir, "*.gma");

            txtOut.Text = txtOut.Text + "About to extract: ";
            foreach (string File in Files)
            {
                txtOut.Text = txtOut.Text + Path.GetFileName(File) + ", ";
            }

            // Drops the last two characters. For example, "About to extract: a.gma, b.gma, "
            // becomes "About to extract: a.gma, b.gma". With no matches it trims the ": " instead.
            txtOut.Text = txtOut.Text.Remove(txtOut.Text.Length - 2) + "\r\n";

            // A failing archive is logged and recorded, and the loop goes on to the next one.
            foreach (string File in Files)
            {
                try
                {
                    txtOut.Text = txtOut.Text + "Extracting " + Path.GetFileName(File) + "\r\n";
                    GmadFile FileConv = new GmadFile(File);

                    txtOut.Text = txtOut.Text + "File extraction for " + FileConv.AddonName + " was successful\r\n";
                }
                catch (Exception ex)
                {
                    txtOut.Text = txtOut.Text + "Error extracting " + File + ". " + ex.Message + "\r\n";
                    FailedFiles.Add(File);
                }
            }

            // This holds every matched file, whether or not its extraction succeeded. The move step
            // in Load acts on all of them, the delete step only on those not in FailedFiles.
            PreviouslyDoneFiles = Files;
        }

        private void btnConvertFolder_Click(object sender, EventArgs e)
        {
            if (FBD.ShowDialog() == DialogResult.OK)
            {
                ConvertDirectory(FBD.SelectedPath);
            }
        }

        /// <summary>
        /// Only acts when the first argument is an existing folder. In that case the window always
        /// ends by starting the close countdown.
        /// </summary>
        private void frmFMAD_Load(object sender, EventArgs e)
        {
            if (Program.Args.Length > 0)
            {
                if (Directory.Exists(Program.Args[0]))
                {
                    txtOut.Text = txtOut.Text + "Converting Folder\r\n";

                    ConvertDirectory(Program.Args[0]);

                    if (PreviouslyDoneFiles != null)
                    {
                        if (Program.Args.Length > 1)
                        {
                            // Compared in lower case, so the flag is case-insensitive. Any other
                            // second argument is treated as a destination folder and ignored if
                            // that folder does not exist.
                            if (Program.Args[1].ToLower() == "-delete_gma")
                            {
                                foreach (String File in PreviouslyDoneFiles.Except(FailedFiles))
                                {
                                    txtOut.Text = txtOut.Text + "Deleting " + Path.GetFileName(File) + "\r\n";

                                    System.IO.File.Delete(File);
                                }
                            }
                            else
                            {
                                if (Directory.Exists(Program.Args[1]))
                                {
                                    txtOut.Text = txtOut.Text + "Monving GMA files to " + Program.Args[1] + "\r\n";

                                    foreach (String File in PreviouslyDoneFiles)
                                    {
                                        txtOut.Text = txtOut.Text + "Moving " + Path.GetFileName(File) + "\r\n";

                                        // Each file keeps its own name in the destination folder. One that
                                        // cannot be moved, as when that name is taken, is logged and stays.
                                        try
                                        {
                                            System.IO.File.Move(File, Program.Args[1] + "\\" + Path.GetFileName(File));
                                        }
                                        catch (Exception ex)
                                        {
                                            txtOut.Text = txtOut.Text + "Error moving " + File + ". " + ex.Message + "\r\n";
                                        }
                                    }
                                }
                            }
                        }
                    }

                    SafeClose();
                }
            }
        }

        /// <summary>
        /// Ticks left before closing. It is reset to 10 when the countdown is cancelled.
        /// </summary>
        public int CloseCountDown = 10;
        /// <summary>
        /// Starts the one-second timer set in the designer. SafeCloser_Tick does the counting.
        /// </summary>
        public void SafeClose()
        {
            txtOut.Text = txtOut.Text + "Closing press escape to cancel\r\n";
            SafeCloser.Enabled = true;
        }

        /// <summary>
        /// Keeps the caret at the end so the log scrolls to its newest line.
        /// </summary>
        private void txtOut_TextChanged(object sender, EventArgs e)
        {
            txtOut.SelectionStart = txtOut.Text.Length;
            txtOut.ScrollToCaret();
        }

        /// <summary>
        /// Discards typed characters so the log can't be edited by typing.
        /// </summary>
        private void txtOut_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Each tick either cancels on Escape or logs and counts down. Starting from 10, ticks
        /// print 10 through 0 and the one printing 0 closes the form, so about eleven seconds pass.
        /// </summary>
        private void SafeCloser_Tick(object sender, EventArgs e)
        {
            byte[] keys = GetKeyboardState();

            // GetKeyboardState sets the high bit, 0x80, for a key that is down, and 0x01 is its
            // toggle bit. Either value means Escape is held at this tick.
            if (keys[(int)Keys.Escape] == 0x81 || keys[(int)Keys.Escape] == 0x80)
            {
                txtOut.Text = txtOut.Text + "Countdown cancelled";
                SafeCloser.Enabled = false;
                CloseCountDown = 10;
            }
            else
            {
                txtOut.Text = txtOut.Text + "Closing in " + CloseCountDown + "\r\n";

                if (CloseCountDown <= 0)
                {
                    this.Close();
                }

                CloseCountDown = CloseCountDown - 1;
            }
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why the call failed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyboardState", SetLastError = true)]
        private static extern bool NativeGetKeyboardState([Out] byte[] keyStates);

        /// <summary>
        /// The native call fills exactly 256 bytes, one per virtual key, so any other buffer is
        /// rejected before calling it.
        /// </summary>
        static bool GetKeyboardState(byte[] keyStates)
        {
            if (keyStates == null)
            {
                throw new ArgumentNullException("keyStates");
            }

            if (keyStates.Length != 256)
            {
                throw new ArgumentException("The buffer must be 256 bytes long.", "keyStates");
            }

            return NativeGetKeyboardState(keyStates);
        }

        /// <summary>
        /// Returns a fresh 256-byte snapshot indexed by Keys values, or throws Win32Exception with
        /// the native error code.
        /// </summary>
        private static byte[] GetKeyboardState()
        {
            byte[] keyStates = new byte[256];

            if (!GetKeyboardState(keyStates))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            return keyStates;
        }
    }
}
