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
        /// Writes an 11025 Hz mono 8-bit WAV whose format block has the given size, with data bytes
        /// 0, 1, 2, … (mod 251) so every piece can be matched to where it was taken from.
        /// </summary>
        static byte[] WriteWav(string path, int dataLength, int formatSize = 18)
        {
            var data = Enumerable.Range(0, dataLength).Select(i => (byte)(i % 251)).ToArray();
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                w.Write(4 + 8 + formatSize + 8 + dataLength);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(formatSize);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(11025);
                w.Write(11025);
                w.Write((short)1);
                w.Write((short)8);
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
                return (reader.WaveFormat, all.Skip(all.Length - (int)reader.Length).ToArray());
            }
        }

        static void AssertPieces(string folder, string name, byte[] data, int offset, params int[] lengths)
        {
            Assert.Equal(lengths.Length, Directory.GetFiles(folder, name + "_*.wav").Length);
            for (int i = 0; i < lengths.Length; i++)
            {
                var piece = ReadPiece(Path.Combine(folder, name + "_" + (i + 1) + ".wav"));
                Assert.Equal(new WaveFormat(11025, 8, 1), piece.Format);
                Assert.Equal(data.Skip(offset).Skip(i * lengths[0]).Take(lengths[i]), piece.Data);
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
        public void CutSplitsEveryFileOfTheFolderIntoNumberedPieces()
        {
            using (var run = new FormRunner())
            {
                var input = TypeFolders(run, out var output);
                var a = WriteWav(Path.Combine(input, "a.wav"), 200000);
                var b = WriteWav(Path.Combine(input, "b.wav"), 100000);
                run.Type("txtByteOrSecond", "1");

                run.Click("btnCutter");

                Assert.Equal(1, run.ClosedDialogs);
                AssertPieces(output, "a", a, 46, 88042, 88042, 200000 - 46 - 2 * 88042);
                AssertPieces(output, "b", b, 46, 88042, 100000 - 46 - 88042);
            }
        }

        [Fact]
        public void ByteAndSecondBoxesSwitchEachOtherAndTheSizeUnit()
        {
            using (var run = new FormRunner())
            {
                var input = TypeFolders(run, out var output);
                var a = WriteWav(Path.Combine(input, "a.wav"), 2546);

                run.Get<CheckBox>("cbxByte").Checked = true;
                Assert.False(run.Get<CheckBox>("cbxSecond").Checked);
                Assert.Equal("176084", run.Get<TextBox>("txtByteOrSecond").Text);
                run.Type("txtByteOrSecond", "1000");
                run.Click("btnCutter");
                AssertPieces(output, "a", a, 46, 1000, 1000, 500);

                run.Get<CheckBox>("cbxSecond").Checked = true;
                Assert.False(run.Get<CheckBox>("cbxByte").Checked);
                Assert.Equal("2", run.Get<TextBox>("txtByteOrSecond").Text);
            }
        }

        [Fact]
        public void EmptySizeBoxCutsOneSecondPieces()
        {
            using (var run = new FormRunner())
            {
                var input = TypeFolders(run, out var output);
                var a = WriteWav(Path.Combine(input, "a.wav"), 100046);
                run.Type("txtByteOrSecond", "");

                run.Click("btnCutter");

                AssertPieces(output, "a", a, 46, 88042, 100000 - 88042);
            }
        }

        [Theory]
        [InlineData(16, 44)]
        [InlineData(18, 46)]
        [InlineData(20, 0)]
        public void PiecesStartAtTheOffsetOfTheFormatBlockSize(int formatSize, int offset)
        {
            using (var run = new FormRunner())
            {
                var input = TypeFolders(run, out var output);
                var a = WriteWav(Path.Combine(input, "a.wav"), 1000, formatSize);
                run.Get<CheckBox>("cbxByte").Checked = true;

                run.Click("btnCutter");

                AssertPieces(output, "a", a, offset, 1000 - offset);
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
                Assert.Single(Directory.GetFiles(run.Dir, "*", SearchOption.AllDirectories));
            }
        }
    }
}
