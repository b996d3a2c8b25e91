/*
 * Drives the main form's cut button through FormRunner and checks the WAV pieces it writes. Each
 * test makes input and output folders under the runner's temporary folder, writes WAV files at
 * 32000 bytes a second with WriteWav, types into the form's boxes and clicks. AssertPieces then
 * reads every numbered piece back with NAudio and compares its format and data with the slice of
 * the source it should hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NAudio.Wave;
using Xunit;

namespace AudioCutter.Tests
{
    public class CutTests
    {
        /// <summary>
        /// Writes an 8000 Hz stereo 16-bit WAV (32000 bytes a second) whose format block has the
        /// given size, with data bytes 0, 1, 2, … (mod 251) so every piece can be matched to where
        /// it was taken from.
        /// </summary>
        static byte[] WriteWav(string path, int dataLength, int formatSize = 18)
        {
            // Byte i holds i mod 251, and 251 doesn't divide 32000 (32000 mod 251 = 123), so a
            // piece cut from the wrong offset shows different bytes.
            var data = Enumerable.Range(0, dataLength).Select(i => (byte)(i % 251)).ToArray();
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // RIFF size counts everything after itself: WAVE (4), fmt header (8), format
                // block, data header (8) and data, so sizes 18 and 70000 give 70038.
                w.Write(4 + 8 + formatSize + 8 + dataLength);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(formatSize);
                w.Write((short)1);
                w.Write((short)2);
                w.Write(8000);
                w.Write(32000);
                w.Write((short)4);
                w.Write((short)16);
                // Format size 18 writes a zero extra-size field and no extra bytes, while 16 ends
                // the block right after bits per sample.
                if (formatSize > 16)
                {
                    w.Write((short)(formatSize - 18));
                    w.Write(new byte[formatSize - 18]);
                }
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(dataLength);
                w.Write(data);
            }
            return data;
        }

        static (WaveFormat Format, byte[] Data) ReadPiece(string path)
        {
            using (var reader = new WaveFileReader(path))
            {
                var all = File.ReadAllBytes(path);
                // The piece's data is taken as the file's last Length bytes, which holds when the
                // data chunk ends the file.
                return (reader.WaveFormat, all.Skip(all.Length - (int)reader.Length).ToArray());
            }
        }

        /// <summary>
        /// Checks that the pieces hold the source's data from its first byte on, in order.
        /// </summary>
        static void AssertPieces(string folder, string name, byte[] data, params int[] lengths)
        {
            Assert.Equal(lengths.Length, Directory.GetFiles(folder, name + "_*.wav").Length);
            for (int i = 0; i < lengths.Length; i++)
            {
                var piece = ReadPiece(Path.Combine(folder, name + "_" + (i + 1) + ".wav"));
                Assert.Equal(new WaveFormat(8000, 16, 2), piece.Format);
                // Piece i is expected to start at i times the first length, so every piece but the
                // last must share that length; 32000, 32000, 6000 puts the third at 64000.
                Assert.Equal(data.Skip(i * lengths[0]).Take(lengths[i]), piece.Data);
            }
        }

        /// <summary>
        /// Makes the input and output folders and types them into the form's boxes.
        /// </summary>
        static string TypeFolders(FormRunner run, out string output)
        {
            var input = run.Sub("in");
            output = run.Sub("out");
            run.Type("txtInput", input);
            run.Type("txtOutput", output);
            return input;
        }

        [Fact]
        public void CutSplitsEveryWavFileOfTheFolderIntoNumberedPieces()
        {
            using (var run = new FormRunner())
            {
                var input = TypeFolders(run, out var output);
                var a = WriteWav(Path.Combine(input, "a.wav"), 70000, 18);
                var b = WriteWav(Path.Combine(input, "b.wav"), 40000, 16);
                File.WriteAllText(Path.Combine(input, "notes.txt"), "not a wave file");
                // One second is 32000 bytes: a's 70000 bytes give 32000, 32000, 6000 and b's 40000
                // give 32000, 8000.
                run.Type("txtByteOrSecond", "1");

                run.Click("btnCutter");

                // A single closed dialog means one finish message for the whole folder, not one
                // per file.
                Assert.Equal(1, run.ClosedDialogs);
                AssertPieces(output, "a", a, 32000, 32000, 6000);
                AssertPieces(output, "b", b, 32000, 8000);
            }
        }

        [Fact]
        public void ByteAndSecondBoxesActAsAPairAndSetTheSizeUnit()
        {
            using (var run = new FormRunner())
            {
                var input = TypeFolders(run, out var output);
                var a = WriteWav(Path.Combine(input, "a.wav"), 70000);
                var second = run.Get<CheckBox>("cbxSecond");
                var bytes = run.Get<CheckBox>("cbxByte");

                // Unchecking the checked box is undone, so one box of the pair stays checked.
                second.Checked = false;
                Assert.True(second.Checked);
                Assert.False(bytes.Checked);
                run.Click("btnCutter");
                // With the size box untouched, the pieces are 64000 bytes, two seconds' worth.
                AssertPieces(output, "a", a, 64000, 6000);

                bytes.Checked = true;
                Assert.False(second.Checked);
                Assert.Equal("176084", run.Get<TextBox>("txtByteOrSecond").Text);
                bytes.Checked = false;
                Assert.True(bytes.Checked);
                run.Type("txtByteOrSecond", "30000");
                run.Click("btnCutter");
                // This cut writes over a_1 and a_2 from the first one, so exactly three pieces
                // remain: 30000, 30000, 10000.
                AssertPieces(output, "a", a, 30000, 30000, 10000);

                second.Checked = true;
                Assert.False(bytes.Checked);
                // Going back to seconds sets the box to 2 rather than converting the 30000 bytes.
                Assert.Equal("2", run.Get<TextBox>("txtByteOrSecond").Text);
            }
        }

        [Fact]
        public void EmptySizeBoxCutsOneSecondPieces()
        {
            using (var run = new FormRunner())
            {
                var input = TypeFolders(run, out var output);
                var a = WriteWav(Path.Combine(input, "a.wav"), 40000);
                run.Type("txtByteOrSecond", "");

                run.Click("btnCutter");

                // An empty box falls back to one second, so 40000 bytes give 32000 and 8000.
                AssertPieces(output, "a", a, 32000, 8000);
            }
        }

        [Fact]
        public void EmptyFolderBoxDoesNothing()
        {
            using (var run = new FormRunner())
            {
                var input = run.Sub("in");
                var output = run.Sub("out");
                WriteWav(Path.Combine(input, "a.wav"), 1000);

                run.Type("txtInput", input);
                run.Click("btnCutter");
                run.Type("txtInput", "");
                run.Type("txtOutput", output);
                run.Click("btnCutter");

                Assert.Equal(0, run.ClosedDialogs);
                // Each click had one folder box empty, and only a.wav is left in the whole
                // temporary tree, so neither click wrote a piece.
                Assert.Single(Directory.GetFiles(run.Dir, "*", SearchOption.AllDirectories));
            }
        }
    }
}
