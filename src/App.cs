/*
 * Builds the main window and its view model at startup, passing the first command-line argument
 * when one is given, hooks the view model's close handler to the window's Closed event, then shows
 * the window.
 */
using StockFiler.ViewModels;
using StockFiler.Views;
using System.Windows;

namespace StockFiler_MVVM
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private MainView w;
        private MainViewModel vm;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // メインウィンドウを作成
            w = new MainView();

            // コマンドライン引数をチェック
            if (e.Args.Length == 0)
            {
                vm = new MainViewModel();
            }
            else
            {
                // Only the first argument reaches the view model; any further arguments are
                // ignored.
                vm = new MainViewModel(e.Args[0]);
            }
            w.DataContext = vm;

            // 終了処理
            w.Closed += vm.OnClose;
            // ウィンドウを表示する
            w.Show();
        }
    }
}
