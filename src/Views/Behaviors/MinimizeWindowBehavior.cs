using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views.Behaviors {
    class MinimizeWindowBehavior {
        public static readonly DependencyProperty IsMinimizeProperty =
            DependencyProperty.RegisterAttached(
                "IsMinimize",
                typeof(bool),
                typeof(MinimizeWindowBehavior),
                new PropertyMetadata(false, OnIsMinimizeChanged)
                );

        public static bool GetIsMinimize(DependencyObject obj) {
            return (bool)obj.GetValue(IsMinimizeProperty);
        }

        public static void SetIsMinimize(DependencyObject obj, bool value) {
            obj.SetValue(IsMinimizeProperty, value);
        }

        /// <summary>
        /// Minimises the window when the property is true. It also makes the window borderless and
        /// topmost, and setting false restores nothing.
        /// </summary>
        static void OnIsMinimizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var window = d as Window;
            if (window is null) {
                window = Window.GetWindow(d);
            }

            if ((bool)e.NewValue) {
                window.WindowStyle = WindowStyle.None;
                window.WindowState = WindowState.Minimized;
                window.Topmost = true;
            }
        }

        class BackupState {
            public WindowStyle WindowStyle { get; set; }
            public WindowState WindowState { get; set; }
            public bool TopMost { get; set; }
        }
    }
}
