/*
 * A Windows Forms window with three batch tools over WAV files and text logs. The cutter splits
 * each .wav file's sample data, from a chosen input folder, into consecutive pieces of a set
 * number of seconds or bytes, and writes them as numbered files in the source format. The two log
 * tools read a text log in which a line with a frame count sits below a line naming a file after a
 * "Currently :::" prefix. One moves files whose count is -1 or 0 into a fixed folder; the other
 * copies files whose count exceeds a threshold. The Choose buttons only fill text boxes, which the
 * action buttons read later, so choosing must come first.
 */
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AudioCutter
{
    public class frmMain : Form
    {
        #region Field

        private Label lblFileType;
        private CheckBox cbxWave;
        private CheckBox cbxMp3;
        private FolderBrowserDialog inputFolderBrowserDialog;
        private FolderBrowserDialog outputFolderBrowserDialog;
        private Label lblInputFolderName;
        private Label lblOutputFolder;
        private TextBox txtInput;
        private TextBox txtOutput;
        private Button btnInput;
        private Button btnOutput;
        private Button btnCutter;
        private Label lblEach;
        private CheckBox cbxSecond;
        private CheckBox cbxByte;
        /// <summary>
        /// Holds seconds or bytes per piece, depending on which of cbxSecond or cbxByte is ticked.
        /// </summary>
        private TextBox txtByteOrSecond;
        private System.ComponentModel.IContainer components = null;
        private Label lblProcesFile;
        private TextBox txtProcessFilePath;
        private Button btnChooseFilePath;
        private Label lblFolderDestination;
        private TextBox txtOutputFolder;
        private Button btnChooseOutputFolder;
        private Button btnMoveFile;
        private Label lblThreshold;
        private TextBox txtThreshold;
        private Button btnProcess;
        private Button btnChooseFolder;
        private TextBox txtDeleteFilePath;
        private Label label1;

        #endregion Field

        public frmMain()
        {
            InitializeComponent();
        }

        #region Event Handle

        /// <summary>
        /// Each click builds a new dialog that opens at a fixed folder. The text box, which
        /// btnCutter_Click reads, changes only on OK, so Cancel keeps the earlier choice.
        /// </summary>
        private void btnInput_Click(object sender, EventArgs e)
        {
            inputFolderBrowserDialog = new FolderBrowserDialog { SelectedPath = @"D:\PIR\SpeechRecognitionHMM\Resized\Original" };
            if (inputFolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtInput.Text = inputFolderBrowserDialog.SelectedPath;
            }
        }

        private void btnOutput_Click(object sender, EventArgs e)
        {
            outputFolderBrowserDialog = new FolderBrowserDialog { SelectedPath = @"D:\PIR\SpeechRecognitionHMM\Resized" };
            if (outputFolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtOutput.Text = outputFolderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Runs only when both folders are filled; otherwise nothing happens and no message shows.
        /// The names of the *.wav files are collected first, and each file is then opened by
        /// joining the input folder and its name.
        /// </summary>
        private void btnCutter_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtInput.Text) && !string.IsNullOrEmpty(txtOutput.Text))
            {
                var files = new List<string>();
                var directoryInfo = new DirectoryInfo(txtInput.Text);
                FileInfo[] fileInfo = directoryInfo.GetFiles("*.wav");
                if (fileInfo != null && fileInfo.Any())
                {
                    foreach (var inputFile in fileInfo)
                    {
                        files.Add(inputFile.Name);
                    }
                }
                // An empty size box falls back to 1 second or 88042 bytes, depending on the mode.
                // Non-numeric text makes int.Parse throw before any file is read. Both values
                // parse the same text, and cbxSecond picks which one is used.
                var timeFixed = string.IsNullOrEmpty(txtByteOrSecond.Text) ? 1: int.Parse(txtByteOrSecond.Text);
                var byteFixed = string.IsNullOrEmpty(txtByteOrSecond.Text) ? 88042 : int.Parse(txtByteOrSecond.Text);
                foreach (var file in files)
                {
                    var outputFileName = Path.GetFileNameWithoutExtension(file);
                    using (WaveFileReader reader = new WaveFileReader(txtInput.Text + "\\" + file))
                    {
                        int index = 0;
                        int chunks = 0;
                        // In second mode one second is the file's bytes per second, so 2 seconds of
                        // 16-bit stereo 44.1 kHz gives a piece of 352800 bytes.
                        int length = cbxSecond.Checked ? timeFixed * reader.WaveFormat.AverageBytesPerSecond : byteFixed;
                        // The whole data chunk is read into memory at once. noOfBytes then counts
                        // the bytes not yet written, so a file with an empty data chunk yields no
                        // pieces.
                        int noOfBytes = (int)reader.Length;
                        byte[] buffer = Enumerable.Repeat((byte)0, noOfBytes).ToArray();
                        byte[] allBuffer = Enumerable.Repeat((byte)0, length).ToArray();
                        reader.Read(buffer, 0, noOfBytes);
                        // The reader returns only the data chunk, so the buffer holds no header bytes
                        // and pieces start at its first byte.
                        while (noOfBytes > 0)
                        {
                            // Each piece starts at chunks * length; with length 176084 the third
                            // piece starts at 352168.
                            index = chunks * length;
                            byte[] bufferToWrite;
                            // Worked example: 400000 data bytes with length 176084 give pieces of
                            // 176084, 176084 and 47832 bytes. This branch copies only the
                            // remainder, and noOfBytes then turns negative, which ends the loop.
                            if (noOfBytes < length)
                            {
                                bufferToWrite = Enumerable.Repeat((byte)0, noOfBytes).ToArray();
                                for (int i = index, j = 0; i < index + noOfBytes; i++, j++)
                                    bufferToWrite[j] = buffer[i];
                            }
                            else
                            {
                                bufferToWrite = Enumerable.Repeat((byte)0, length).ToArray();
                                for (int i = index, j = 0; i < index + length; i++, j++)
                                    bufferToWrite[j] = buffer[i];
                            }

                            // The counter is raised before naming, so pieces are numbered from 1,
                            // as name_1.wav, name_2.wav. Each writer uses the reader's WaveFormat,
                            // so every piece gets a header matching the source, completed when its
                            // using block ends.
                            chunks++;
                            noOfBytes = noOfBytes - length;
                            using (WaveFileWriter writer = new WaveFileWriter(txtOutput.Text + "\\" + outputFileName + "_" + chunks.ToString() + ".wav", reader.WaveFormat))
                            {
                                writer.Write(bufferToWrite, 0, bufferToWrite.Length);
                            }
                        }
                    }
                }
                MessageBox.Show("Finish cutting sound waves!");
            }
        }

        #endregion Event Handle

        #region Private Members
		
		/// <summary>
        /// Get the first bytes consist of header
        /// </summary>
        /// <param name="fullFileName">File path</param>
        private int GetNumberOfHeaderBytes(string fullFileName)
        {
            int noOfBytes = 0;
            byte[] buffer = new byte[4];
            using (FileStream fs = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
            {
                // In the canonical WAV layout, the fmt chunk size sits at byte 16, after the
                // 12-byte RIFF header and the 4-byte "fmt " id. It is read as an int32 in machine
                // byte order.
                fs.Seek(16, SeekOrigin.Begin);
                fs.Read(buffer, 0, 4);
                fs.Close();
            }
            int headerSizeOrdinal = BitConverter.ToInt32(buffer, 0);
            if (headerSizeOrdinal < 16)
                noOfBytes = 0;
            else
            {
                // A fmt size of 16 gives the usual 44-byte header, and 18 gives 46. Every other
                // size, including values below 16, returns 0.
                switch (headerSizeOrdinal)
                {
                    case 16:
                        noOfBytes = 44;
                        break;
                    case 18:
                        noOfBytes = 46;
                        break;
                    default:
                        noOfBytes = 0;
                        break;
                }
            }
            return noOfBytes;
        }
        #endregion Private Members

        /// <summary>
        /// Only fills txtDeleteFilePath, which btnProcess_Click reads later. The dialog suggests a
        /// file name, but any file can be picked.
        /// </summary>
        private void btnChooseFolder_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = @"D:\PIR\SpeechRecognitionHMM\",
                FileName = "DeletedFiles.txt"
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtDeleteFilePath.Text = openFileDialog.FileName;
            }
        }

        private void btnProcess_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtDeleteFilePath.Text))
            {
                var outputDirectory = @"D:\PIR\SpeechRecognitionHMM\InvalidFiles\";
                // A line counts as a match only if it holds "noOfFrames" followed by -1 or 0 with
                // exactly the spacing shown. The file path sits on the line directly above the
                // match.
                var txtFileLines = File.ReadAllLines(txtDeleteFilePath.Text);
                for (int i = 0; i < txtFileLines.Length; i++)
                {
                    if (txtFileLines[i].Contains("noOfFrames       -1") || txtFileLines[i].Contains("noOfFrames       0"))
                    {
                        // The path is taken from the previous line, with the prefix removed and
                        // whitespace trimmed, so a match needs a line above it.
                        var lastIndex = i - 1;
                        var lineToReplace = txtFileLines[lastIndex].Replace("Currently :::", string.Empty).Trim();

                        var fileName = Path.GetFileName(lineToReplace);
                        // File.Move throws if a file of that name already sits in the target
                        // folder. That stops the loop, and files moved before it stay moved.
                        File.Move(lineToReplace, outputDirectory + fileName);
                    }
                }
            }
        }

        private void btnChooseFilePath_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = @"D:\PIR\SpeechRecognitionHMM\",
                FileName = "FilteredFiles.txt"
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtProcessFilePath.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Needs a threshold first. The dialog opens in a folder named after the threshold under a
        /// fixed root, created beforehand so the dialog can start there; for example, threshold 50
        /// gives Resized\50.
        /// </summary>
        private void btnChooseOutputFolder_Click(object sender, EventArgs e)
        {
            if(!string.IsNullOrEmpty(txtThreshold.Text))
            {
                var initialDirectory = @"D:\PIR\SpeechRecognitionHMM\Resized\" + txtThreshold.Text;
                if (!Directory.Exists(initialDirectory))
                    Directory.CreateDirectory(initialDirectory);
                var folderBrowserDialog = new FolderBrowserDialog
                {
                    SelectedPath = initialDirectory
                };
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    txtOutputFolder.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void btnMoveFile_Click(object sender, EventArgs e)
        {
            if(!string.IsNullOrEmpty(txtProcessFilePath.Text) && !string.IsNullOrEmpty(txtThreshold.Text))
            {
                var threshold = int.Parse(txtThreshold.Text);
                var outputFolder = txtOutputFolder.Text;
                var lst = File.ReadAllLines(txtProcessFilePath.Text);
                for (int i = 0; i < lst.Length; i++)
                {
                    // Here the path is two lines above the count line, not one. Tokens are split
                    // on spaces and tabs, and the second token is the count. A count equal to the
                    // threshold is skipped: with threshold 100, "noOfFrames 120" is copied and
                    // "noOfFrames 100" is not.
                    if (lst[i].Contains("noOfFrames"))
                    {
                        IList<string> results = lst[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (results.Any() && int.Parse(results[1]) > threshold)
                        {
                            var lastIndex = i - 2;
                            var lineToReplace = lst[lastIndex].Replace("Currently :::", string.Empty).Trim();

                            // Each file keeps its parent folder's name as a subfolder, so
                            // a\b\x.wav lands in output\b\x.wav. Sources stay in place. File.Copy
                            // does not overwrite, so rerunning into the same folder throws at the
                            // first existing file.
                            var folderName = Directory.GetParent(lineToReplace).Name;
                            var finalOutputFolder = outputFolder + "\\" + folderName;
                            if (!Directory.Exists(finalOutputFolder))
                                Directory.CreateDirectory(finalOutputFolder);
                            var fileName = Path.GetFileName(lineToReplace);

                            File.Copy(lineToReplace, finalOutputFolder + "\\" + fileName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Second and Byte boxes act as a pair: ticking one clears the other and puts a default
        /// that matches, 2 seconds or 176084 bytes; the ticked one can't be cleared by itself.
        /// </summary>
        private void cbxSecond_CheckedChanged(object sender, EventArgs e)
        {
            if(cbxSecond.Checked)
            {
                cbxByte.Checked = false;
                txtByteOrSecond.Text = "2";
            }
            else if(!cbxByte.Checked)
                cbxSecond.Checked = true;
        }

        /// <summary>
        /// Unticking Byte while Second is off re-ticks Byte through this same handler. That call
        /// also resets the text to 176084, so the box holds its default again.
        /// </summary>
        private void cbxByte_CheckedChanged(object sender, EventArgs e)
        {
            if(cbxByte.Checked)
            {
                cbxSecond.Checked = false;
                txtByteOrSecond.Text = "176084";
            }
            else if(!cbxSecond.Checked)
                cbxByte.Checked = true;
        }

        #region Code Generate...

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// cbxSecond is set checked before its CheckedChanged handler is attached, so loading the
        /// form fires no handler and the size box keeps its own "2". The Wave and Mp3 boxes are
        /// disabled, and the cutter reads only *.wav files whatever they show.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFileType = new System.Windows.Forms.Label();
            this.cbxWave = new System.Windows.Forms.CheckBox();
            this.cbxMp3 = new System.Windows.Forms.CheckBox();
            this.inputFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.outputFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.lblInputFolderName = new System.Windows.Forms.Label();
            this.lblOutputFolder = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.btnInput = new System.Windows.Forms.Button();
            this.btnOutput = new System.Windows.Forms.Button();
            this.btnCutter = new System.Windows.Forms.Button();
            this.lblEach = new System.Windows.Forms.Label();
            this.cbxSecond = new System.Windows.Forms.CheckBox();
            this.cbxByte = new System.Windows.Forms.CheckBox();
            this.txtByteOrSecond = new System.Windows.Forms.TextBox();
            this.lblProcesFile = new System.Windows.Forms.Label();
            this.txtProcessFilePath = new System.Windows.Forms.TextBox();
            this.btnChooseFilePath = new System.Windows.Forms.Button();
            this.lblFolderDestination = new System.Windows.Forms.Label();
            this.txtOutputFolder = new System.Windows.Forms.TextBox();
            this.btnChooseOutputFolder = new System.Windows.Forms.Button();
            this.btnMoveFile = new System.Windows.Forms.Button();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.txtThreshold = new System.Windows.Forms.TextBox();
            this.btnProcess = new System.Windows.Forms.Button();
            this.btnChooseFolder = new System.Windows.Forms.Button();
            this.txtDeleteFilePath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblFileType
            // 
            this.lblFileType.AutoSize = true;
            this.lblFileType.Location = new System.Drawing.Point(44, 37);
            this.lblFileType.Name = "lblFileType";
            this.lblFileType.Size = new System.Drawing.Size(50, 13);
            this.lblFileType.TabIndex = 0;
            this.lblFileType.Text = "File Type";
            // 
            // cbxWave
            // 
            this.cbxWave.AutoSize = true;
            this.cbxWave.Checked = true;
            this.cbxWave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxWave.Enabled = false;
            this.cbxWave.Location = new System.Drawing.Point(149, 37);
            this.cbxWave.Name = "cbxWave";
            this.cbxWave.Size = new System.Drawing.Size(55, 17);
            this.cbxWave.TabIndex = 1;
            this.cbxWave.Text = "Wave";
            this.cbxWave.UseVisualStyleBackColor = true;
            // 
            // cbxMp3
            // 
            this.cbxMp3.AutoSize = true;
            this.cbxMp3.Enabled = false;
            this.cbxMp3.Location = new System.Drawing.Point(239, 37);
            this.cbxMp3.Name = "cbxMp3";
            this.cbxMp3.Size = new System.Drawing.Size(47, 17);
            this.cbxMp3.TabIndex = 2;
            this.cbxMp3.Text = "Mp3";
            this.cbxMp3.UseVisualStyleBackColor = true;
            // 
            // lblInputFolderName
            // 
            this.lblInputFolderName.AutoSize = true;
            this.lblInputFolderName.Location = new System.Drawing.Point(44, 101);
            this.lblInputFolderName.Name = "lblInputFolderName";
            this.lblInputFolderName.Size = new System.Drawing.Size(60, 13);
            this.lblInputFolderName.TabIndex = 3;
            this.lblInputFolderName.Text = "Input folder";
            // 
            // lblOutputFolder
            // 
            this.lblOutputFolder.AutoSize = true;
            this.lblOutputFolder.Location = new System.Drawing.Point(44, 136);
            this.lblOutputFolder.Name = "lblOutputFolder";
            this.lblOutputFolder.Size = new System.Drawing.Size(68, 13);
            this.lblOutputFolder.TabIndex = 4;
            this.lblOutputFolder.Text = "Output folder";
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(149, 98);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(304, 20);
            this.txtInput.TabIndex = 5;
            // 
            // txtOutput
            // 
            this.txtOutput.Location = new System.Drawing.Point(149, 136);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.Size = new System.Drawing.Size(304, 20);
            this.txtOutput.TabIndex = 6;
            // 
            // btnInput
            // 
            this.btnInput.Location = new System.Drawing.Point(459, 96);
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(75, 23);
            this.btnInput.TabIndex = 7;
            this.btnInput.Text = "Choose";
            this.btnInput.UseVisualStyleBackColor = true;
            this.btnInput.Click += new System.EventHandler(this.btnInput_Click);
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(459, 134);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(75, 23);
            this.btnOutput.TabIndex = 8;
            this.btnOutput.Text = "Choose";
            this.btnOutput.UseVisualStyleBackColor = true;
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            // 
            // btnCutter
            // 
            this.btnCutter.Location = new System.Drawing.Point(380, 182);
            this.btnCutter.Name = "btnCutter";
            this.btnCutter.Size = new System.Drawing.Size(154, 51);
            this.btnCutter.TabIndex = 9;
            this.btnCutter.Text = "Cut";
            this.btnCutter.UseVisualStyleBackColor = true;
            this.btnCutter.Click += new System.EventHandler(this.btnCutter_Click);
            // 
            // lblEach
            // 
            this.lblEach.AutoSize = true;
            this.lblEach.Location = new System.Drawing.Point(44, 68);
            this.lblEach.Name = "lblEach";
            this.lblEach.Size = new System.Drawing.Size(48, 13);
            this.lblEach.TabIndex = 10;
            this.lblEach.Text = "Each file";
            // 
            // cbxSecond
            // 
            this.cbxSecond.AutoSize = true;
            this.cbxSecond.Checked = true;
            this.cbxSecond.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSecond.Location = new System.Drawing.Point(239, 67);
            this.cbxSecond.Name = "cbxSecond";
            this.cbxSecond.Size = new System.Drawing.Size(63, 17);
            this.cbxSecond.TabIndex = 12;
            this.cbxSecond.Text = "Second";
            this.cbxSecond.UseVisualStyleBackColor = true;
            this.cbxSecond.CheckedChanged += new System.EventHandler(this.cbxSecond_CheckedChanged);
            // 
            // cbxByte
            // 
            this.cbxByte.AutoSize = true;
            this.cbxByte.Location = new System.Drawing.Point(149, 67);
            this.cbxByte.Name = "cbxByte";
            this.cbxByte.Size = new System.Drawing.Size(47, 17);
            this.cbxByte.TabIndex = 11;
            this.cbxByte.Text = "Byte";
            this.cbxByte.UseVisualStyleBackColor = true;
            this.cbxByte.CheckedChanged += new System.EventHandler(this.cbxByte_CheckedChanged);
            // 
            // txtByteOrSecond
            // 
            this.txtByteOrSecond.Location = new System.Drawing.Point(348, 64);
            this.txtByteOrSecond.Name = "txtByteOrSecond";
            this.txtByteOrSecond.Size = new System.Drawing.Size(105, 20);
            this.txtByteOrSecond.TabIndex = 13;
            this.txtByteOrSecond.Text = "2";
            // 
            // lblProcesFile
            // 
            this.lblProcesFile.AutoSize = true;
            this.lblProcesFile.Location = new System.Drawing.Point(44, 328);
            this.lblProcesFile.Name = "lblProcesFile";
            this.lblProcesFile.Size = new System.Drawing.Size(59, 13);
            this.lblProcesFile.TabIndex = 18;
            this.lblProcesFile.Text = "Filtering file";
            // 
            // txtProcessFilePath
            // 
            this.txtProcessFilePath.Location = new System.Drawing.Point(145, 325);
            this.txtProcessFilePath.Name = "txtProcessFilePath";
            this.txtProcessFilePath.Size = new System.Drawing.Size(228, 20);
            this.txtProcessFilePath.TabIndex = 19;
            // 
            // btnChooseFilePath
            // 
            this.btnChooseFilePath.Location = new System.Drawing.Point(378, 323);
            this.btnChooseFilePath.Name = "btnChooseFilePath";
            this.btnChooseFilePath.Size = new System.Drawing.Size(75, 23);
            this.btnChooseFilePath.TabIndex = 20;
            this.btnChooseFilePath.Text = "Choose";
            this.btnChooseFilePath.UseVisualStyleBackColor = true;
            this.btnChooseFilePath.Click += new System.EventHandler(this.btnChooseFilePath_Click);
            // 
            // lblFolderDestination
            // 
            this.lblFolderDestination.AutoSize = true;
            this.lblFolderDestination.Location = new System.Drawing.Point(44, 364);
            this.lblFolderDestination.Name = "lblFolderDestination";
            this.lblFolderDestination.Size = new System.Drawing.Size(68, 13);
            this.lblFolderDestination.TabIndex = 21;
            this.lblFolderDestination.Text = "Output folder";
            // 
            // txtOutputFolder
            // 
            this.txtOutputFolder.Location = new System.Drawing.Point(145, 361);
            this.txtOutputFolder.Name = "txtOutputFolder";
            this.txtOutputFolder.Size = new System.Drawing.Size(228, 20);
            this.txtOutputFolder.TabIndex = 22;
            // 
            // btnChooseOutputFolder
            // 
            this.btnChooseOutputFolder.Location = new System.Drawing.Point(378, 359);
            this.btnChooseOutputFolder.Name = "btnChooseOutputFolder";
            this.btnChooseOutputFolder.Size = new System.Drawing.Size(75, 23);
            this.btnChooseOutputFolder.TabIndex = 23;
            this.btnChooseOutputFolder.Text = "Choose";
            this.btnChooseOutputFolder.UseVisualStyleBackColor = true;
            this.btnChooseOutputFolder.Click += new System.EventHandler(this.btnChooseOutputFolder_Click);
            // 
            // btnMoveFile
            // 
            this.btnMoveFile.Location = new System.Drawing.Point(459, 323);
            this.btnMoveFile.Name = "btnMoveFile";
            this.btnMoveFile.Size = new System.Drawing.Size(93, 59);
            this.btnMoveFile.TabIndex = 24;
            this.btnMoveFile.Text = "Move valid files";
            this.btnMoveFile.UseVisualStyleBackColor = true;
            this.btnMoveFile.Click += new System.EventHandler(this.btnMoveFile_Click);
            // 
            // lblThreshold
            // 
            this.lblThreshold.AutoSize = true;
            this.lblThreshold.Location = new System.Drawing.Point(44, 302);
            this.lblThreshold.Name = "lblThreshold";
            this.lblThreshold.Size = new System.Drawing.Size(54, 13);
            this.lblThreshold.TabIndex = 25;
            this.lblThreshold.Text = "Threshold";
            // 
            // txtThreshold
            // 
            this.txtThreshold.Location = new System.Drawing.Point(145, 299);
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(228, 20);
            this.txtThreshold.TabIndex = 26;
            // 
            // btnProcess
            // 
            this.btnProcess.Location = new System.Drawing.Point(459, 254);
            this.btnProcess.Name = "btnProcess";
            this.btnProcess.Size = new System.Drawing.Size(93, 34);
            this.btnProcess.TabIndex = 30;
            this.btnProcess.Text = "Process";
            this.btnProcess.UseVisualStyleBackColor = true;
            this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
            // 
            // btnChooseFolder
            // 
            this.btnChooseFolder.Location = new System.Drawing.Point(378, 260);
            this.btnChooseFolder.Name = "btnChooseFolder";
            this.btnChooseFolder.Size = new System.Drawing.Size(75, 23);
            this.btnChooseFolder.TabIndex = 29;
            this.btnChooseFolder.Text = "Choose";
            this.btnChooseFolder.UseVisualStyleBackColor = true;
            this.btnChooseFolder.Click += new System.EventHandler(this.btnChooseFolder_Click);
            // 
            // txtDeleteFilePath
            // 
            this.txtDeleteFilePath.Location = new System.Drawing.Point(145, 262);
            this.txtDeleteFilePath.Name = "txtDeleteFilePath";
            this.txtDeleteFilePath.Size = new System.Drawing.Size(228, 20);
            this.txtDeleteFilePath.TabIndex = 28;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(44, 265);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 27;
            this.label1.Text = "Debug file in folder";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(593, 411);
            this.Controls.Add(this.btnProcess);
            this.Controls.Add(this.btnChooseFolder);
            this.Controls.Add(this.txtDeleteFilePath);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtThreshold);
            this.Controls.Add(this.lblThreshold);
            this.Controls.Add(this.btnMoveFile);
            this.Controls.Add(this.btnChooseOutputFolder);
            this.Controls.Add(this.txtOutputFolder);
            this.Controls.Add(this.lblFolderDestination);
            this.Controls.Add(this.btnChooseFilePath);
            this.Controls.Add(this.txtProcessFilePath);
            this.Controls.Add(this.lblProcesFile);
            this.Controls.Add(this.txtByteOrSecond);
            this.Controls.Add(this.cbxSecond);
            this.Controls.Add(this.cbxByte);
            this.Controls.Add(this.lblEach);
            this.Controls.Add(this.btnCutter);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.btnInput);
            this.Controls.Add(this.txtOutput);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblOutputFolder);
            this.Controls.Add(this.lblInputFolderName);
            this.Controls.Add(this.cbxMp3);
            this.Controls.Add(this.cbxWave);
            this.Controls.Add(this.lblFileType);
            this.Name = "frmMain";
            this.Text = "Audio Cutter";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
