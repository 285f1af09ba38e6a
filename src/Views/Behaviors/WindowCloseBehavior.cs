/*
 * Lets a view model close a window by binding a bool. Each of three attached properties acts only
 * on a Window and only when its new value is true. WindowClose just closes the window.
 * WindowCloseWithYes and WindowCloseWithNo first set DialogResult to true or false, so ShowDialog
 * returns that answer to its caller. A change back to false does nothing, and because WPF calls
 * these handlers only on a change, a property that is already true cannot fire again.
 */
using System.Windows;

namespace StockFiler_MVVM.Views.Behaviors
{
    class WindowCloseBehavior
    {
        ///////////////////////////////////////////////////////////////////////
        // Window.WindowCloseProperty
        ///////////////////////////////////////////////////////////////////////
        static void onWindowClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var targetWindow = d as Window;
            if (targetWindow is null) return;
            if (!(bool)e.NewValue) return;
            targetWindow.Close();
        }

        /// <summary>
        /// The default is false, so a binding that starts at false never invokes the callback.
        /// </summary>
        public static readonly DependencyProperty WindowCloseProperty = DependencyProperty.RegisterAttached(
            "WindowClose", typeof(bool), typeof(WindowCloseBehavior), new PropertyMetadata(false, onWindowClosePropertyChanged));
        public static bool GetWindowClose(DependencyObject target) =>
            (bool)target.GetValue(WindowCloseProperty);
        public static void SetWindowClose(DependencyObject target, bool value) =>
            target.SetValue(WindowCloseProperty, value);




        ///////////////////////////////////////////////////////////////////////
        // Window.WindowCloseWithYesProperty
        ///////////////////////////////////////////////////////////////////////
        static void onWindowCloseWithYesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var targetWindow = d as Window;
            if (targetWindow is null) return;
            if (!(bool)e.NewValue) return;
            // WPF accepts DialogResult only on a window opened with ShowDialog and throws
            // InvalidOperationException otherwise, so this property and the No property suit
            // dialogs only.
            targetWindow.DialogResult = true;
            targetWindow.Close();
        }

        public static readonly DependencyProperty WindowCloseWithYesProperty = DependencyProperty.RegisterAttached(
            "WindowCloseWithYes", typeof(bool), typeof(WindowCloseBehavior), new PropertyMetadata(false, onWindowCloseWithYesPropertyChanged));
        public static bool GetWindowCloseWithYes(DependencyObject target) =>
            (bool)target.GetValue(WindowCloseWithYesProperty);
        public static void SetWindowCloseWithYes(DependencyObject target, bool value) =>
            target.SetValue(WindowCloseWithYesProperty, value);

        ///////////////////////////////////////////////////////////////////////
        // Window.WindowCloseWithNoProperty
        ///////////////////////////////////////////////////////////////////////
        static void onWindowCloseWithNoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var targetWindow = d as Window;
            if (targetWindow is null) return;
            if (!(bool)e.NewValue) return;
            // This works like the yes case, but ShowDialog then returns false rather than null.
            targetWindow.DialogResult = false;
            targetWindow.Close();
        }

        public static readonly DependencyProperty WindowCloseWithNoProperty = DependencyProperty.RegisterAttached(
            "WindowCloseWithNo", typeof(bool), typeof(WindowCloseBehavior), new PropertyMetadata(false, onWindowCloseWithNoPropertyChanged));
        public static bool GetWindowCloseWithNo(DependencyObject target) =>
            (bool)target.GetValue(WindowCloseWithNoProperty);
        public static void SetWindowCloseWithNo(DependencyObject target, bool value) =>
            target.SetValue(WindowCloseWithNoProperty, value);
    }
}
