/*
 * Lays out the archive as the "GMAD" tag, 18 zero bytes, three null-terminated strings (name,
 * description, author) and 4 zero bytes. An entry table and then the raw contents follow.
 */
using System;
using System.IO;
using System.Text;

namespace GmadConvGUI.Tests
{
    // Writes a small .gma in the layout that GmadFile.Load reads.
    static class Gma
    {
        public static string NewFolder()
        {
            string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            return Dir;
        }

        // NamesAndTexts holds each entry's name followed by its contents.
        public static void Write(string Filename, string Name, params string[] NamesAndTexts)
        {
            BinaryWriter Writer = new BinaryWriter(File.Create(Filename));

            Writer.Write(Encoding.ASCII.GetBytes("GMAD"));
            Writer.Write(new byte[18]);
            Writer.Write(Encoding.UTF8.GetBytes(Name + "\0" + Name + " description\0" + Name + " author\0"));
            Writer.Write(new byte[4]);

            for (int i = 0; i < NamesAndTexts.Length; i += 2)
            {
                // Entries are numbered from 1; each gives a null-terminated path, a 32-bit size
                // and 8 zero bytes.
                Writer.Write((UInt32)(i / 2 + 1));
                Writer.Write(Encoding.UTF8.GetBytes(NamesAndTexts[i] + "\0"));
                // The size counts UTF-8 bytes, matching what is written further down.
                Writer.Write((UInt32)Encoding.UTF8.GetByteCount(NamesAndTexts[i + 1]));
                Writer.Write(new byte[8]);
            }

            // A zero index ends the table; with no pairs this alone follows the header, giving an
            // empty archive.
            Writer.Write((UInt32)0);

            for (int i = 1; i < NamesAndTexts.Length; i += 2)
            {
                Writer.Write(Encoding.UTF8.GetBytes(NamesAndTexts[i]));
            }

            Writer.Close();
        }
    }
}
