/*
 * Only loads the window's XAML-defined content in the constructor; nothing else is done in code.
 */
using StockFiler.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views
{
    /// <summary>
    /// MessageWindow1.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageWindow1 : Window
    {
        public MessageWindow1()
        {
            InitializeComponent();
        }
    }
}
