/*
 * Switches a window to borderless, maximised, topmost full screen from a bool attached property
 * and puts it back afterwards. Setting true saves the current style, state and topmost flag in a
 * private attached property, then applies full screen. Setting false reads that saved state back.
 * The property may sit on the Window itself or on any element inside it, in which case the owning
 * window is found with Window.GetWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views.Behaviors {
    class FullScreenAttachedBehavior {
        public static readonly DependencyProperty IsFullScreenProperty =
            DependencyProperty.RegisterAttached(
                "IsFullScreen",
                typeof(bool),
                typeof(FullScreenAttachedBehavior),
                new PropertyMetadata(false, OnIsFullScreenChanged)
                );

        public static bool GetIsFullScreen(DependencyObject obj) {
            return (bool)obj.GetValue(IsFullScreenProperty);
        }

        public static void SetIsFullScreen(DependencyObject obj, bool value) {
            obj.SetValue(IsFullScreenProperty, value);
        }

        /// <summary>
        /// The callback fires only on a real change and the default is false. So true and false
        /// alternate, and each restore reads the backup written by the true that came just before
        /// it.
        /// </summary>
        static void OnIsFullScreenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var window = d as Window;
            if (window is null) {
                window = Window.GetWindow(d);
            }

            if ((bool)e.NewValue) {
                var backup = new BackupState {
                    WindowStyle = window.WindowStyle,
                    WindowState = window.WindowState,
                    TopMost = window.Topmost
                };
                // The backup is stored on d, not on the window, so false must be set on the same
                // object that was set to true.
                SetOldValueFullScreen(d, backup);
                window.WindowStyle = WindowStyle.None;
                window.WindowState = WindowState.Maximized;
                window.Topmost = true;
            } else {
                var old = GetOldValueFullScreen(d);

                window.WindowStyle = old.WindowStyle;
                window.WindowState = old.WindowState;
                window.Topmost = old.TopMost;
            }
        }

        /// <summary>
        /// Private backup slot that holds null until the first switch to full screen.
        /// </summary>
        public static readonly DependencyProperty OldValueFullScreenProperty =
            DependencyProperty.RegisterAttached(
                "OldValueFullScreen",
                typeof(BackupState),
                typeof(FullScreenAttachedBehavior),
                new PropertyMetadata(null)
                );

        /// <summary>
        /// Snapshot of the three window settings that full screen overwrites.
        /// </summary>
        class BackupState {
            public WindowStyle WindowStyle { get; set; }
            public WindowState WindowState { get; set; }
            public bool TopMost { get; set; }
        }

        static BackupState GetOldValueFullScreen(DependencyObject obj) {
            return (BackupState)obj.GetValue(OldValueFullScreenProperty);
        }

        static void SetOldValueFullScreen(DependencyObject obj, BackupState value) {
            obj.SetValue(OldValueFullScreenProperty, value);
        }
    }
}
