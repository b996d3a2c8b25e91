/*
 * Runs an ffmpeg executable expected in libs\ffmpeg\bin beside the assembly, to convert, cut or
 * probe media files. Convert and Cut build a command line, optionally show a ProgressDialog on the
 * UI dispatcher, run the process on a worker through ExecuteAsync, then close the dialog. While
 * ffmpeg runs, its stderr lines are parsed for the total duration and the size/time/bitrate/speed
 * status line to drive the dialog's progress bar. Closing the dialog sets isCanceled and kills the
 * process, and the exit handler then deletes the partial output before raising ExecuteCompleted.
 * GetVideoInfo runs its own blocking process and scrapes stream details from stderr. Output path,
 * process, dialog and duration live in fields overwritten per run, so one instance handles one job
 * at a time.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

namespace AudioCutter
{
    class ffmpeg
    {
        /// <summary>
        /// ファイル変換完了イベント
        /// </summary>
        public event EventHandler ExecuteCompleted;
        protected virtual void OnExecuteCompleted(EventArgs e)
        {
            // Called from the process exit handler, so subscribers run on whatever thread raises
            // Exited.
            ExecuteCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Built from the assembly's own location, so it does not depend on the working directory.
        /// </summary>
        public string pathFfmpeg = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\libs\\ffmpeg\\bin\\ffmpeg.exe";

        /// <summary>
        /// Set by Convert and Cut before anything else uses it; read for the dialog text and for
        /// deletion on cancel.
        /// </summary>
        private string outfile;
        /// <summary>
        /// Replaced by a new Process at the start of every Execute.
        /// </summary>
        private Process ffmpegProcess = new Process();

        /// <summary>
        /// 変換プロセスをキャンセルしたか
        /// </summary>
        private bool isCanceled;

        /// <summary>
        /// 変換中ダイアログ
        /// </summary>
        private ProgressDialog pd;

        /// <summary>
        /// コンバート対象のファイルの再生時間
        /// </summary>
        private TimeSpan convertMediaDuration;

        public ffmpeg()
        {
        }

        /// <summary>
        /// ファイルの変換
        /// </summary>
        /// <param name="originalfile">変換元ファイル</param>
        /// <param name="_outfile">出力ファイル</param>
        /// <param name="addOptions">オプション</param>
        /// <param name="isShowDialog">変換中ダイアログを表示する時はtrue</param>
        public async void Convert(string originalfile, string _outfile, string addOptions, bool isShowDialog)
        {
            // A missing source shows an error and returns before any process starts, so
            // ExecuteCompleted is not raised.
            if (!System.IO.File.Exists(originalfile))
            {
                MessageBox.Show("変換元のファイルが見つかりませんでした。", "変換エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Only forward slashes are replaced, so "a/b.mp3" becomes "a_b.mp3" while backslash
            // paths are unchanged.
            outfile = _outfile.Replace("/", "_");
            // 前回の実行のダイアログが閉じた時に立ったままなので、この実行の前に戻す
            isCanceled = false;

            string options = "";
            // -y lets ffmpeg overwrite an existing output without prompting, since nothing is ever
            // written to its standard input.
            options += " -y";

            //-i	source  入力ファイル
            options += $" -i \"{originalfile}\"";

            if (addOptions != "")
            {
                options += $" {addOptions}";
            }

            // A finished command looks like ' -y -i "in.m4a" -b:a 128k "out.mp3"', with the output
            // path last as ffmpeg requires.
            options +=$" \"{outfile}\"";

            if (isShowDialog)
            {
                Dispatcher d = Application.Current.Dispatcher;
                // The dialog is a WPF window, so it is created on the UI thread; Invoke blocks
                // until it has been shown.
                if (d.CheckAccess())
                {
                    setProgressDialog();
                }
                else
                {
                    d.Invoke(new Action(() =>
                    {
                        setProgressDialog();
                    }));
                }
            }
            // Resets the total so the progress display cannot use a duration left over from an
            // earlier run.
            convertMediaDuration = new TimeSpan();
            // Because the method is async void, callers cannot await it and learn of completion
            // only through ExecuteCompleted.
            await ExecuteAsync(options, isShowDialog);

            // Application.Current can be null during shutdown, in which case the dialog is left
            // alone.
            if (isShowDialog && Application.Current != null)
            {
                Dispatcher d = Application.Current.Dispatcher;
                if (d.CheckAccess())
                {
                    pd.Close();
                }
                else
                {
                    d.Invoke(new Action(() =>
                    {
                        pd.Close();
                    }));
                }
            }
            return;
        }

        /// <summary>
        /// 時間を指定してファイルのキリ取り
        /// </summary>
        /// <param name="originalfile"></param>
        /// <param name="_outfile"></param>
        /// <param name="ss">開始時間 00:00:00</param>
        /// <param name="time">時間 00:00:00</param>
        /// <param name="addOptions"></param>
        /// <param name="isShowDialog"></param>
        public async void Cut(string originalfile, string _outfile, string ss, string time, string addOptions, bool isShowDialog)
        {
            if (!System.IO.File.Exists(originalfile))
            {
                MessageBox.Show("元ファイルが見つかりませんでした。", "エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            outfile = _outfile.Replace("/", "_");
            isCanceled = false;

            string options = "";
            options += " -y";
            // With -ss before -i ffmpeg seeks the input, and -t gives the length of the cut; for
            // ss "12" and time "18" the command is ' -y -ss 12 -i "in.mp3" -t 18 -acodec copy
            // "out.mp3"'.
            options += $" -ss {ss}";
            options += $" -i \"{originalfile}\"";
            options += $" -t {time}";

            // The audio stream is copied without re-encoding, so the output container must accept
            // the source codec.
            options += " -acodec copy";

            if (addOptions != "")
            {
                options += $" {addOptions}";
            }

            options += $" \"{outfile}\"";

            if (isShowDialog)
            {
                Dispatcher d = Application.Current.Dispatcher;
                if (d.CheckAccess())
                {
                    setProgressDialog();
                }
                else
                {
                    d.Invoke(new Action(() =>
                    {
                        setProgressDialog();
                    }));
                }
            }

            await ExecuteAsync(options, isShowDialog);

            if (isShowDialog && Application.Current != null)
            {
                Dispatcher d = Application.Current.Dispatcher;
                if (d.CheckAccess())
                {
                    pd.Close();
                }
                else
                {
                    d.Invoke(new Action(() =>
                    {
                        pd.Close();
                    }));
                }
            }

            return;
        }


        /// <summary>
        /// 変換中ダイアログの表示
        /// </summary>
        private void setProgressDialog()
        {
            // A new dialog per run; subscribing to Closed makes a user close act as cancellation.
            pd = new ProgressDialog();
            //ダイアログ表示
            pd.Title = "変換中";
            pd.TitleTextBlock.Text = "変換中";
            pd.ShowInTaskbar = false;
            // Reads outfile, so it must be called only after Convert or Cut has set it.
            pd.PrograssText.Text = Path.GetFileNameWithoutExtension(outfile) + "を変換中";
            pd.Closed += ProgressDialog_Closed;
            pd.Show();
        }


        /// <summary>
        /// 情報の取得
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public MovieInfo GetVideoInfo(string file, bool withFileSize = false, string authtoken = "") {
            // With only -i and no output, ffmpeg prints the stream details to stderr and exits, so
            // only stderr is read.
            ProcessStartInfo pi = new ProcessStartInfo {
                RedirectStandardInput = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = pathFfmpeg
            };

            string options = "";

            // NOTE: 「プロトコルホワイトリスト」に対応してないffmpegだとここで失敗してしまうと思われる。
            options += "-protocol_whitelist \"file,http,https,tls,rtp,tcp,udp,crypto,ALL\"";

            // Adds an auth-token HTTP header only when a token is given.
            if (!string.IsNullOrEmpty(authtoken)) {
                options += " -headers \"X-Radiko-AuthToken:" + authtoken + "\"";
            }
            options += " -i \"" + file + "\"";
            pi.Arguments = options;

            Process p = Process.Start(pi);
            // Reading to the end before WaitForExit keeps ffmpeg from blocking on a full stderr
            // pipe.
            string strOutput = p.StandardError.ReadToEnd();
            p.WaitForExit();
            p.Dispose();

            // Starts with null strings and zero width and height.
            MovieInfo info = default(MovieInfo);
            info.file = file;
            // The digit groups stop at the decimal point, so "Duration: 00:03:25.52" gives
            // "00:03:25"; Groups[1] is never null, so a missing match yields an empty string.
            Regex regDuration = new Regex("Duration: (([0-9]*):([0-9]*):([0-9]*))", RegexOptions.IgnoreCase);
            Match mc = regDuration.Match(strOutput);
            if (mc.Groups[1] != null) {
                info.duration = mc.Groups[1].Value;
            }
            // Takes the text up to the first comma, so "start: 0.025057, bitrate: 320 kb/s" gives
            // "0.025057".
            Regex regStart = new Regex("start: (.*?),.*", RegexOptions.IgnoreCase);
            mc = regStart.Match(strOutput);
            if (mc.Groups[1] != null) {
                info.start = mc.Groups[1].Value;
            }
            // The first match is on the Duration line and runs to its end, giving for example "320
            // kb/s".
            Regex regBitrate = new Regex("bitrate: (.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            mc = regBitrate.Match(strOutput);
            if (mc.Groups[1] != null) {
                info.bitrate = mc.Groups[1].Value;
            }
            // Captures the rest of the first Audio line, for example "mp3, 44100 Hz, stereo, fltp,
            // 320 kb/s".
            Regex regAudio = new Regex("Audio: (.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            mc = regAudio.Match(strOutput);
            if (mc.Groups[1] != null) {
                info.audio = mc.Groups[1].Value;
            }

            Regex regVideo = new Regex("Video: (.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            mc = regVideo.Match(strOutput);
            if (mc.Groups[1] != null) {
                info.video = mc.Groups[1].Value;
            }

            // Takes the first NxN in the video line whose first digit is not 0, for example
            // 1920x1080, so a codec tag such as 0x31637661 is passed over. With no video line,
            // nothing matches, the groups are empty and int.Parse throws, which the empty catch
            // swallows, leaving width and height at 0.
            Regex regWidthHeight = new Regex("([1-9][0-9]*)x([0-9]+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            mc = regWidthHeight.Match(info.video);
            try {
                if (mc.Groups[1] != null) {
                    info.width = int.Parse(mc.Groups[1].Value);
                }
                if (mc.Groups[2] != null) {
                    info.height = int.Parse(mc.Groups[2].Value);
                }
            }
            catch { }

            try {
                if (withFileSize) {
                    FileInfo fi = new FileInfo(file);
                    // Bytes to MiB rounded to two places: 3,500,000 bytes gives "3.34MB"; any
                    // error reading the file leaves size null.
                    double fs = Math.Round((fi.Length / 1024d / 1024d), 2, MidpointRounding.AwayFromZero);
                    info.size = fs + "MB";
                }
            }
            catch { }

            return info;
        }

        /// <summary>
        /// 動画の情報
        /// </summary>
        public struct MovieInfo
        {
            /// <summary>
            /// 対象動画ファイル
            /// </summary>
            public string file;
            /// <summary>
            /// 長さ
            /// </summary>
            public string duration;
            /// <summary>
            /// These hold raw text from the matched ffmpeg lines rather than parsed values.
            /// </summary>
            public string start;
            public string bitrate;
            public string audio;
            public string video;
            public string size;
            public int width;
            public int height;
        }


        /// <summary>
        /// ffmpeg呼び出し
        /// </summary>
        /// <param name="option"></param>
        public async Task ExecuteAsync(string option, bool isShowDialog = false)
        {
            // Runs the blocking Execute on the thread pool so the UI thread stays responsive while
            // ffmpeg works.
            await Task.Run(() =>
            {
                Execute(option, isShowDialog);
            });
        }

        /// <summary>
        /// ffmpeg呼び出し
        /// </summary>
        /// <param name="option"></param>
        public void Execute(string option, bool isShowDialog = false)
        {
            // Without the executable nothing starts, so Exited and ExecuteCompleted are never
            // raised for this run.
            if (!System.IO.File.Exists(pathFfmpeg))
            {
                Console.WriteLine("Ffmpegが見つかりませんでした。<Error:Convert>");
                return;
            }

            try
            {
                // A fresh Process for each run, the previous one released; ProgressDialog_Closed
                // kills whichever instance this field holds at that moment.
                ffmpegProcess.Dispose();
                ffmpegProcess = new Process();
                //ウィンドウを表示しないようにする
                ffmpegProcess.StartInfo.CreateNoWindow = true;
                //シェルを使わずに起動する
                ffmpegProcess.StartInfo.UseShellExecute = false;

                //起動するファイルを設定
                ffmpegProcess.StartInfo.FileName = pathFfmpeg;

                //引数を設定
                ffmpegProcess.StartInfo.Arguments = option;

                //ExitedPrecessを拾う
                ffmpegProcess.EnableRaisingEvents = true;

                //--- live dump
                ffmpegProcess.StartInfo.RedirectStandardError = true;
              
                //--- 終了イベントを拾う
                ffmpegProcess.Exited += FfmpegProcess_Exited;

                //--- live dump(Output data Received)
                ffmpegProcess.ErrorDataReceived += ffmpegProcessOutputDataReceived;

                //起動
                ffmpegProcess.Start();

                //--- live dump
                ffmpegProcess.BeginErrorReadLine();

                //終了までじっと待つ
                ffmpegProcess.WaitForExit();

            }
            catch (Exception e)
            {
                // Startup or wait failures are only written to the console and raise no event.
                if (e.Source != null)
                {
                    Console.WriteLine("Exception source: {0}", e.Source + " > Convert : " + e.Message + "\n" + e.ToString());
                }
            }
        }



        /// <summary>
        /// 変換中の経過をダイアログに表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ffmpegProcessOutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Runs on a worker thread for each stderr line; nothing is parsed when no dialog is
            // shown.
            if (pd != null && !string.IsNullOrEmpty(e.Data))
            {
                //メディアの持つ再生時間
                Regex regDuration = new Regex("Duration:(?<duration>.*?),", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // A line like "  Duration: 00:03:25.52, start: ..." yields "00:03:25.52", which
                // TryParse reads as 3 min 25.52 s; "N/A" fails and keeps the previous value.
                if (regDuration.IsMatch(e.Data))
                {
                    Match t = regDuration.Match(e.Data);
                    TimeSpan ts;
                    if (TimeSpan.TryParse(t.Groups["duration"].Value.Trim(), out ts))
                    {
                        convertMediaDuration = ts;
                    };
                }



                string size = "";
                string time = "";
                string bitrate = "";
                string speed = "";
                // Matches status lines such as "size= 1024kB time=00:01:02.50 bitrate=
                // 134.2kbits/s speed=30.1x", capturing each field up to the next label.
                Regex regexTime = new Regex("size=(?<size>.*?)time=(?<time>.*?)bitrate=(?<bitrate>.*?)speed=(?<speed>.*?)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (regexTime.IsMatch(e.Data))
                {
                    Match t = regexTime.Match(e.Data);
                    size = t.Groups["size"].Value.Trim();
                    time = t.Groups["time"].Value.Trim();
                    bitrate = t.Groups["bitrate"].Value.Trim();
                    speed = t.Groups["speed"].Value.Trim();

                    TimeSpan timeTS = new TimeSpan();
                    // Only a parseable time updates the dialog; a time of "N/A" is skipped.
                    if (TimeSpan.TryParse(time, out timeTS))
                    {
                        string progressInfo = $"Speed:{speed} | BitRate:{bitrate} | Size:{size}";

                        if (Application.Current != null)
                        {
                            Dispatcher d = Application.Current.Dispatcher;
                            if (d.CheckAccess())
                            {
                                ProgressDialog_StatusChanged(convertMediaDuration, timeTS, progressInfo);
                            }
                            else
                            {
                                // Invoke blocks the reader thread until the dialog has been
                                // updated, so updates are applied in order.
                                d.Invoke(new Action(() =>
                                {
                                    ProgressDialog_StatusChanged(convertMediaDuration, timeTS, progressInfo);
                                }));
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// プログレスが変わった時
        /// </summary>
        /// <param name="duration">変換するファイルの再生時間</param>
        /// <param name="time">現在の再生時間</param>
        private void ProgressDialog_StatusChanged(TimeSpan duration, TimeSpan time, string progressInfo)
        {
            if(pd != null)
            {
                pd.ProgressBar.IsIndeterminate = false;
                // Progress is measured in ticks; with 62.5 s done of 205.52 s the text is
                // floor(30.41) = 30%, and before any duration is parsed the divisor is zero and
                // the percentage is not a finite number.
                pd.ProgressBar.Maximum = duration.Ticks;
                pd.ProgressBar.Value = time.Ticks;
                pd.PercentageTextBlock.Text = (Math.Floor((double)time.Ticks / (double)convertMediaDuration.Ticks * 100)).ToString() + "%";
                pd.ProgressInfosTextBlock.Text = progressInfo;
            }
        }

        /// <summary>
        /// 変換中ダイアログが閉じられた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressDialog_Closed(object sender, EventArgs e)
        {
            // Set before killing so the exit handler, which runs when the process ends, knows to
            // delete the partial output.
            isCanceled = true;
            if (ffmpegProcess != null)
            {
                try
                {
                    // After a normal finish the process has already exited and nothing is killed;
                    // exceptions from the check or the kill are only logged.
                    if (!ffmpegProcess.HasExited)
                    {
                        ffmpegProcess.Kill();
                        ffmpegProcess.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Source != null)
                    {
                        Console.WriteLine("Exception source: {0}", ex.Source + " > Convert : " + ex.Message + "\n" + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// ffmpeg終了時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FfmpegProcess_Exited(object sender, EventArgs e)
        {
            try
            {
                // The output is deleted only after a cancellation; any error from the delete is
                // ignored.
                if (isCanceled && !string.IsNullOrEmpty(this.outfile))
                {
                    File.Delete(this.outfile);
                }
            }
            catch
            {
            }
            // Raised however the process ended, whether finished, failed or killed, and carries no
            // result; Process raises Exited on a thread-pool thread here.
            OnExecuteCompleted(new EventArgs());
        }
    }
}
