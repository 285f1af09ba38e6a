/*
 * Code-behind for this window only loads its XAML-defined content; it holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views
{
    /// <summary>
    /// ConfirmRenameWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfirmRenameWindow : Window
    {
        public ConfirmRenameWindow()
        {
            InitializeComponent();
        }
    }
}
