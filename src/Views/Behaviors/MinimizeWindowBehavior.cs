/*
 * Minimises a window from a bool attached property set on the window or on an element inside it.
 * On true the window is minimised, made borderless and topmost. A one-shot StateChanged handler
 * then waits for the window to leave the minimised state before putting the saved style and
 * topmost flag back.
 */
using System;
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
        /// topmost until the user brings it back; then its style and topmost flag are put back.
        /// Setting false does nothing more.
        /// </summary>
        static void OnIsMinimizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var window = d as Window;
            if (window is null) {
                window = Window.GetWindow(d);
            }

            // The callback fires only on a change, so the property must go back to false before
            // the next true can minimise the window again.
            if ((bool)e.NewValue) {
                // WindowState is saved but not used by the restore step, which leaves the window
                // in whatever state the user chose.
                var backup = new BackupState {
                    WindowStyle = window.WindowStyle,
                    WindowState = window.WindowState,
                    TopMost = window.Topmost
                };
                // The handler is declared as null first so the lambda can refer to itself and
                // unsubscribe.
                EventHandler restore = null;
                restore = (s, ea) => {
                    // StateChanged also fires for the minimise done below. This return keeps the
                    // handler waiting until the window is restored or maximised.
                    if (window.WindowState == WindowState.Minimized) return;
                    window.StateChanged -= restore;
                    window.WindowStyle = backup.WindowStyle;
                    window.Topmost = backup.TopMost;
                };
                window.StateChanged += restore;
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
