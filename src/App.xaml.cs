/*
 * Stores the first command-line argument given at startup in a public field, so other code can
 * read the file path it names.
 */
using System.Windows;

namespace AudioCutter
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 起動時に渡されたファイルパス
        /// </summary>
        public string startupFilePath = "";

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //最初の引数をファイルパスとして受け取る
            if (e.Args.Length > 0)
            {
                // Any arguments after the first are ignored.
                startupFilePath = e.Args[0];
            }
        }
    }
}
