using StockFiler_MVVM.Views.Behaviors;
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
            // AddressBarScrollBehavior hooks the window's resizing, so it is attached once the
            // address bar sits in the window; the window takes the keys from the start.
            Loaded += (s, e) =>
            {
                AddressBarScrollBehavior.SetAutoScroll(AddressBarScrollViewer, true);
                Focus();
            };
        }
    }
}
