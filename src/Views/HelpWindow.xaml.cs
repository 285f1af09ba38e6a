/*
 * Only loads the window's XAML-defined content through InitializeComponent; no other logic lives
 * here.
 */
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views
{
    /// <summary>
    /// HelpWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class HelpWindow : Window
    {
        public HelpWindow()
        {
            InitializeComponent();
        }
    }
}
