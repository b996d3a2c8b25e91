/*
 * Lets the user open an audio file, mark a start and end on a range slider, preview that span and
 * save it as a new file. A path from startup or the open dialog goes through SetAudioFile, which
 * replaces the output device and AudioFileReader held in fields and sizes the slider to the file's
 * length in seconds. Each preview seeks the shared reader, wraps it in an OffsetSampleProvider
 * limited to the span and re-initialises the shared WaveOutEvent before playing. A 100 ms
 * DispatcherTimer polls the device state to swap the play and stop buttons. Cutting hands
 * whole-second bounds to the ffmpeg class, which copies the audio stream into the file chosen in a
 * save dialog.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using NAudio.MediaFoundation;
using NAudio.Wave;
using NAudio.Wave.Compression;
using NAudio.Wave.SampleProviders;
using NAudio.Gui;

namespace AudioCutter
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Output device shared by every playback path; it is replaced when a file is loaded and
        /// re-initialised with a new provider before each preview.
        /// </summary>
        WaveOutEvent outputDevice;
        /// <summary>
        /// Reader for the loaded file; previews seek this same instance, so each one moves its
        /// position.
        /// </summary>
        AudioFileReader audioFile;
        DispatcherTimer timer;
        public MainWindow()
        {
            // Must run before ChkStartupFilePath, which writes to FilePath and the slider.
            InitializeComponent();

            //起動時にファイルパスが渡されてくる場合
            ChkStartupFilePath();

            IniTimer();
        }


        private void IniTimer()
        {
            timer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            // A DispatcherTimer ticks on the UI thread, so the handler can set button visibility
            // directly; polling also catches playback that ends on its own when the Take span runs
            // out.
            timer.Tick += (object sender, EventArgs e) =>
            {
                // Until a device exists, both buttons keep the visibility set in XAML.
                if(outputDevice != null)
                {
                    if (outputDevice.PlaybackState == PlaybackState.Playing)
                    {
                        StopAudioButton.Visibility = Visibility.Visible;
                        PlayAudioButton.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        StopAudioButton.Visibility = Visibility.Collapsed;
                        PlayAudioButton.Visibility = Visibility.Visible;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// 起動時にファイルパスが渡されてくる場合
        /// </summary>
        private void ChkStartupFilePath()
        {
            // The path comes from the App object; null or empty means no file was passed and
            // nothing is loaded.
            if(!string.IsNullOrEmpty(((App)Application.Current).startupFilePath))
            {
                string startupFilePath = ((App)Application.Current).startupFilePath;
                FilePath.Text = startupFilePath;
                // Puts the caret after the last character of the path.
                FilePath.SelectionStart = FilePath.Text.Length;
                SetAudioFile(startupFilePath);
            }
        }

        /// <summary>
        /// Only creates the output device if none exists; the path is checked for emptiness but not
        /// opened here, and the reader is left to the caller.
        /// </summary>
        private void IniAudioFile(string path)
        {
            if(string.IsNullOrEmpty(path))
            {
                return;
            }

            //コントロールの初期化
            if(outputDevice == null)
            {
                outputDevice = new WaveOutEvent();
                outputDevice.PlaybackStopped += OnPlaybackStopped;
            }
        }

        /// <summary>
        /// オーディオファイルの取得
        /// </summary>
        /// <param name="path"></param>
        private void SetAudioFile(string path)
        {
            // On a missing file the error is shown and the previously loaded file, device and
            // slider stay as they were.
            if(!File.Exists(path))
            {
                MessageBox.Show("指定されたファイル" + Environment.NewLine + Environment.NewLine + path + Environment.NewLine + Environment.NewLine + "は見つかりませんでした。", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            //前のファイルの再生を止めて解放
            outputDevice?.Dispose();
            // Both are disposed before replacement so the previous file's playback stops and its
            // reader is released.
            audioFile?.Dispose();

            //コントロールの初期化
            outputDevice = new WaveOutEvent();
            outputDevice.PlaybackStopped += OnPlaybackStopped;

            audioFile = new AudioFileReader(path);
            // This first Init is superseded by the Init in playAudioFile, which wraps the reader
            // in an OffsetSampleProvider before each preview.
            outputDevice.Init(audioFile);
            // The slider works in seconds as a double; a file of 3:25.5 gives a maximum of 205.5,
            // and the upper thumb moves to the end so the whole file starts out selected.
            RangeSlider.Maximum = audioFile.TotalTime.TotalSeconds;
            RangeSlider.UpperValue = audioFile.TotalTime.TotalSeconds;

            // The custom format drops fractions of a second, so 205.5 s shows as 00:03:25.
            TimeEnd.Text = audioFile.TotalTime.ToString(@"hh\:mm\:ss");
            // Controls are enabled only once a file has loaded successfully.
            RangeSlider.IsEnabled = true;
            RangeSelectPanel.IsEnabled = true;
            CutPanel.IsEnabled = true;
        }

        /// <summary>
        /// MainWindow のスライダーから指定期間の再生
        /// </summary>
        private void playAudioFile()
        {
            // The start is truncated to whole seconds but the span is not, so the preview ends
            // early by the start's fraction: lower 12.7 and upper 30.2 play from 12 s for 17.5 s,
            // ending at 29.5 s.
            TimeSpan currentTime = TimeSpan.FromSeconds((int)RangeSlider.LowerValue);
            TimeSpan take = TimeSpan.FromSeconds(RangeSlider.UpperValue - RangeSlider.LowerValue);
            playAudioFile(currentTime, take);
        }

        /// <summary>
        /// 再生
        /// </summary>
        /// <param name="currentTime">どこから？</param>
        /// <param name="take">どのくらいの期間</param>
        private void playAudioFile(TimeSpan currentTime, TimeSpan take)
        {
            if(string.IsNullOrEmpty(FilePath.Text))
            {
                return;
            }

            // Covers a path present in FilePath with no device yet, for example when SetAudioFile
            // was never reached.
            if (outputDevice == null)
            {
                IniAudioFile(FilePath.Text);
            }

            //停止
            outputDevice.Stop();

            //オーディオファイルが未読込なら読み込む
            if(audioFile == null)
            {
                // The reader is created from the text box only if no file is loaded yet.
                audioFile = new AudioFileReader(FilePath.Text);
            }

            //再生時間
            if (take == TimeSpan.Zero)
            {
                // When both thumbs sit together the span is zero, so playback is stopped and
                // nothing new starts.
                return;
            }

            // Seeks before wrapping: OffsetSampleProvider reads from the reader's current
            // position, and Take caps how much it returns.
            audioFile.CurrentTime = currentTime;

            var player = new OffsetSampleProvider(audioFile);
            player.Take = take;
            // Re-initialising is needed because each preview uses a new provider; the volume is
            // reapplied from the slider each time.
            outputDevice.Init(player);
            outputDevice.Volume = (float)VolumeSlider.Value;

            outputDevice.Play();
        }

        /// <summary>
        /// Does nothing until a device exists; the next preview picks the value up from
        /// VolumeSlider instead.
        /// </summary>
        private void playVolumeChange(float vol)
        {
            if (outputDevice != null)
            {
                outputDevice.Volume = vol;
            }
        }

        /// <summary>
        /// オーディオファイルのカット
        /// </summary>
        /// <param name="path"></param>
        private void CutAudioFile(string path)
        {
            string directoryPath = Path.GetDirectoryName(path);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            // Both bounds are truncated to whole seconds: 12.7 to 30.2 becomes 12 and 30, giving a
            // suggested name like song_12-30.mp3 and an 18 s cut.
            int startSec = (int)RangeSlider.LowerValue;
            int endSec = (int)RangeSlider.UpperValue;

            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.InitialDirectory = directoryPath;
            sfd.FileName = $"{fileNameWithoutExtension}_{startSec}-{endSec}{extension}";
            // The filter offers only the source's extension, for example "mp3|*.mp3", since the
            // stream is copied without re-encoding.
            sfd.Filter = extension.Replace(".","") + $"|*{extension}";
            if(sfd.ShowDialog() == true)
            {
              
                // Cut is async void and returns at once; the completion message comes later from
                // the ffmpeg process's exit event.
                ffmpeg ffmpeg = new ffmpeg();
                ffmpeg.ExecuteCompleted += new EventHandler((object s, EventArgs e) =>
                  {
                      MessageBox.Show("音声ファイルの抜き出しが完了しました", "通知", MessageBoxButton.OK, MessageBoxImage.Information);
                  });
                // ffmpeg accepts plain seconds for -ss and -t; no extra options are added and no
                // progress dialog is shown.
                ffmpeg.Cut(path, sfd.FileName, startSec.ToString(), (endSec - startSec).ToString(), "", false);
            }
        }

        /// <summary>
        /// オーディオファイルのカット
        /// </summary>
        /// <param name="path"></param>
        private void CutAudioFile2(string path)
        {
            if(string.IsNullOrEmpty(path))
            {
                return;
            }

            // Replaces the shared reader with a new one for this path, so later previews use it.
            audioFile = new AudioFileReader(path);

            outputDevice.Init(audioFile);

            outputDevice.Stop();

            int startSec = (int)RangeSlider.LowerValue;
            int endSec = (int)RangeSlider.UpperValue;

            // Byte offsets come from the reader's average byte rate; for 44.1 kHz stereo 32-bit
            // float (352,800 bytes/s) a start of 10 s gives offset 3,528,000, and 10 to 20 s gives
            // a 3,528,000-byte buffer.
            int startIndex = startSec * audioFile.WaveFormat.AverageBytesPerSecond;
            byte[] buffer = new byte[endSec * audioFile.WaveFormat.AverageBytesPerSecond - startIndex];
            audioFile.Position = startIndex;
            // Read may return fewer bytes than requested near the end of the file, so only
            // bytesRead is written.
            int bytesRead = audioFile.Read(buffer, 0, buffer.Length);


            WriteWavFile(buffer, bytesRead);

            MessageBox.Show("音声ファイルの抜き出しか完了しました", "通知", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Writes the given bytes as a WAV in the loaded reader's format and returns the path
        /// written.
        /// </summary>
        private string WriteWavFile(byte[] buffer, int bytesRead)
        {
            string file = @"B:\Downloads\test.wav";

            using (var waveFileWriter = new WaveFileWriter(file, audioFile.WaveFormat))
            {
                waveFileWriter.Write(buffer, 0, bytesRead);
            }

            return file;
        }

        private void WriteMp3File(string filePath)
        {
            string outMp3Filename = @"B:\Downloads\sample.mp3";
            var readFile = new MediaFoundationReader(filePath);
            // The media type is chosen from the loaded reader's sample rate and channel count, so
            // audioFile must already be loaded.
            using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(NAudio.MediaFoundation.AudioSubtypes.MFAudioFormat_MP3, new WaveFormat(audioFile.WaveFormat.SampleRate, audioFile.WaveFormat.Channels), audioFile.WaveFormat.BitsPerSample)))
            {
                encoder.Encode(outMp3Filename, readFile);
            }
        }

        private void WriteAacFile(string filePath)
        {
            string outAacFilename = @"B:\Downloads\sample.m4a";
            var readFile = new MediaFoundationReader(filePath);
            // Same pattern as the MP3 writer but with the AAC subtype.
            using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(NAudio.MediaFoundation.AudioSubtypes.MFAudioFormat_AAC, new WaveFormat(audioFile.WaveFormat.SampleRate, audioFile.WaveFormat.Channels), audioFile.WaveFormat.BitsPerSample)))
            {
                encoder.Encode(outAacFilename, readFile);
            }
        }

        private void WriteWmaFile(string filePath)
        {
            string outWmaFilename = @"B:\Downloads\sample.wma";
            var readFile = new MediaFoundationReader(filePath);
            // Unlike the MP3 and AAC writers, the format here is fixed at 44.1 kHz stereo and does
            // not depend on the loaded file.
            using (var encoder = new MediaFoundationEncoder(MediaFoundationEncoder.SelectMediaType(NAudio.MediaFoundation.AudioSubtypes.MFAudioFormat_WMAudioV9, new WaveFormat(44100, 2), 0)))
            {
                encoder.Encode(outWmaFilename, readFile);
            }
        }

        private void SetCutDuration()
        {
            // The unrounded span is formatted without fractions, so a 17.5 s selection shows as
            // 00:00:17.
            CutDuration.Text = TimeSpan.FromSeconds(RangeSlider.UpperValue - RangeSlider.LowerValue).ToString(@"hh\:mm\:ss");
        }


        private void FileOpen_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Title = "ファイルを開く";
            // Only MP3, AAC and M4A files are offered.
            ofd.Filter = "音声ファイル|*.mp3;*.aac;*.m4a";
            if(ofd.ShowDialog() == true)
            {
                FilePath.Text = ofd.FileName;
                FilePath.SelectionStart = FilePath.Text.Length;
                SetAudioFile(ofd.FileName);
            }
        }



        /// <summary>
        /// Subscribed on every new device; button state is handled by the timer instead.
        /// </summary>
        private void OnPlaybackStopped(object sender, StoppedEventArgs args)
        {

        }

        private void PlayAudioButton_Click(object sender, RoutedEventArgs e)
        {
            playAudioFile();
        }

        private void StopAudioButton_Click(object sender, RoutedEventArgs e)
        {
            if (outputDevice != null)
            {
                outputDevice.Stop();
            }
        }

        /// <summary>
        /// Stops any preview before the save dialog opens.
        /// </summary>
        private void CutAudioButton_Click(object sender, RoutedEventArgs e)
        {
            if (outputDevice != null)
            {
                outputDevice.Stop();
            }
            CutAudioFile(FilePath.Text);
        }

        private void VolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            playVolumeChange((float)VolumeSlider.Value);
            // Application settings are saved on every change of the slider value.
            Properties.Settings.Default.Save();
        }

        private void RangeSlider_LowerValueChanged(object sender, RangeParameterChangedEventArgs e)
        {
            // Guard for the handler running before CutStart has been created.
            if (CutStart != null)
            {
                CutStart.Text = TimeSpan.FromSeconds(RangeSlider.LowerValue).ToString(@"hh\:mm\:ss");
                SetCutDuration();
            }
        }

        private void RangeSlider_LowerThumbDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // After the lower thumb is released, the selection is previewed from the new start.
            playAudioFile();
        }

        private void RangeSlider_UpperValueChanged(object sender, RangeParameterChangedEventArgs e)
        {
            if (CutEnd != null)
            {
                CutEnd.Text = TimeSpan.FromSeconds(RangeSlider.UpperValue).ToString(@"hh\:mm\:ss");
                SetCutDuration();
            }
        }

        private void RangeSlider_UpperThumbDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // After the upper end is moved, the last three seconds before it are previewed; for
            // 100.6 this starts at 97 and plays 3.6 s, and for 1.6 it starts at 0 and plays 1.6 s.
            int back = 3;
            TimeSpan currentTime = TimeSpan.FromSeconds(Math.Max(0, (int)RangeSlider.UpperValue - back));
            TimeSpan take = TimeSpan.FromSeconds(RangeSlider.UpperValue - currentTime.TotalSeconds);
            playAudioFile(currentTime, take);
        }

        private void RangeSlider_CentralThumbDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Dragging the central thumb moves both ends, so the whole span is replayed.
            playAudioFile();
        }
    }
}
