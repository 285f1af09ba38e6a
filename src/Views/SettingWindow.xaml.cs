/*
 * Code-behind for this window only loads its XAML-defined content in the constructor; it adds no
 * other behavior.
 */
using StockFiler.ViewModels;
using StockFiler_MVVM.Properties;
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views
{
    /// <summary>
    /// SettingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingWindow : Window
    {
        public SettingWindow()
        {
            InitializeComponent();
        }
    }
}
