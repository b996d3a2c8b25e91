/*
 * Code-behind for a window whose only step is loading its XAML layout.
 */
using System.Windows;

namespace AudioCutter
{
    /// <summary>
    /// ProgressDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressDialog : Window
    {
        public ProgressDialog()
        {
            InitializeComponent();
        }
    }
}
