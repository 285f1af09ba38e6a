using System.Windows;

namespace StockFiler.Views
{
    /// <summary>
    /// MainView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainView : Window
    {
        public MainView()
        {
            InitializeComponent();
            // The window takes the keys from the start.
            Loaded += (s, e) => Focus();
        }
    }
}
