using System;
using System.Windows.Forms;

namespace AudioCutter
{
    /// <summary>
    /// Runs the single main form on an STA thread, which the folder and file dialogs need.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
