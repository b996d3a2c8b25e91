/*
 * Tests the form's two list tools. Each tool reads a text list in which a "Currently ::: path"
 * line names a file and a later noOfFrames line gives its frame count. Process should move files
 * with -1 or 0 frames out of their folder. Move File should copy files above the threshold into
 * the output folder, under a subfolder named after their parent.
 */
using System;
using System.IO;
using Xunit;

namespace AudioCutter.Tests
{
    /// <summary>
    /// The debug-file and filtering tools; Process runs from a temporary working folder, where
    /// the code's fixed D:\PIR\… folder is one file name under Mono.
    /// </summary>
    public class ListToolTests
    {
        /// <summary>
        /// Returns the full path, so the file can be listed or typed into a box.
        /// </summary>
        static string WriteFile(string folder, string name, params string[] lines)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ProcessMovesFilesWithNoFramesIntoTheInvalidFolder()
        {
            using (var run = new FormRunner())
            {
                var src = run.Sub("src");
                foreach (var f in new[] { "a.wav", "b.wav", "c.wav" })
                    WriteFile(src, f, f);
                run.Type("txtDeleteFilePath", WriteFile(run.Dir, "DeletedFiles.txt",
                    "Currently ::: " + Path.Combine(src, "a.wav"), "noOfFrames       -1",
                    "Currently ::: " + Path.Combine(src, "b.wav"), "noOfFrames       0",
                    "Currently ::: " + Path.Combine(src, "c.wav"), "noOfFrames       7"));

                var current = Environment.CurrentDirectory;
                // The fixed invalid-files path resolves inside this temporary folder; the old
                // working folder is restored in finally so later tests aren't affected.
                Environment.CurrentDirectory = run.Sub("work");
                try
                {
                    run.Click("btnProcess");

                    // Counts of -1 and 0 both mean no frames, while 7 keeps c.wav where it is.
                    Assert.True(File.Exists(@"D:\PIR\SpeechRecognitionHMM\InvalidFiles\a.wav"));
                    Assert.True(File.Exists(@"D:\PIR\SpeechRecognitionHMM\InvalidFiles\b.wav"));
                    Assert.False(File.Exists(@"D:\PIR\SpeechRecognitionHMM\InvalidFiles\c.wav"));
                }
                finally
                {
                    Environment.CurrentDirectory = current;
                }
                // Only c.wav remains in the source folder, so a and b were moved, not copied.
                Assert.Equal(new[] { Path.Combine(src, "c.wav") }, Directory.GetFiles(src));
            }
        }

        [Fact]
        public void MoveValidFilesCopiesFilesAboveTheThresholdUnderTheirFolderName()
        {
            using (var run = new FormRunner())
            {
                var a = WriteFile(run.Sub("speakerA"), "a.wav", "a");
                var b = WriteFile(run.Sub("speakerB"), "b.wav", "b");
                run.Type("txtThreshold", "100");
                // With a threshold of 100, a count of 101 passes and exactly 100 doesn't, so the
                // comparison is strict.
                run.Type("txtProcessFilePath", WriteFile(run.Dir, "FilteredFiles.txt",
                    "Currently ::: " + a, "Features", "noOfFrames       101",
                    "Currently ::: " + b, "Features", "noOfFrames       100"));

                var output = run.Sub("out");
                run.Type("txtOutputFolder", output);
                run.Click("btnMoveFile");

                Assert.Equal("a", File.ReadAllText(Path.Combine(output, "speakerA", "a.wav")).Trim());
                // The source file is still there, so valid files are copied.
                Assert.True(File.Exists(a));
                Assert.False(Directory.Exists(Path.Combine(output, "speakerB")));
            }
        }

        [Fact]
        public void EmptyFileOrThresholdBoxDoesNothing()
        {
            using (var run = new FormRunner())
            {
                var list = WriteFile(run.Dir, "list.txt", "Currently ::: " + WriteFile(run.Dir, "a.wav", "a"), "x", "noOfFrames       -1");
                // The clicks run Process with no list, then Move File without a threshold, then
                // Move File with a threshold but no list.
                run.Click("btnProcess");
                run.Type("txtProcessFilePath", list);
                run.Click("btnMoveFile");
                run.Type("txtProcessFilePath", "");
                run.Type("txtThreshold", "0");
                run.Click("btnMoveFile");

                // Only list.txt and a.wav exist afterwards, so nothing was moved or copied.
                Assert.Equal(2, Directory.GetFiles(run.Dir, "*", SearchOption.AllDirectories).Length);
            }
        }
    }
}
