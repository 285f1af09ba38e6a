/*
 * Code-behind only runs InitializeComponent to load the window's XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views
{
    /// <summary>
    /// MessageWindow2.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageWindow2 : Window
    {
        public MessageWindow2()
        {
            InitializeComponent();
        }
    }
}
