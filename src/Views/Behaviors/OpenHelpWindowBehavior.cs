/*
 * Opens the help dialog modally when an Action is assigned to OpenHelpWindow on a Window, using a
 * fresh HelpWindowViewModel, and calls the action once the dialog closes. A change fires only when
 * a different value is set, so assigning the same delegate instance twice opens the dialog once,
 * and setting null opens nothing.
 */
using StockFiler_MVVM.ViewModels;
using System;
using System.Windows;

namespace StockFiler_MVVM.Views.Behaviors {
    class OpenHelpWindowBehavior {
        public static readonly DependencyProperty OpenHelpWindowProperty =
            DependencyProperty.RegisterAttached("OpenHelpWindow", typeof(Action), typeof(OpenHelpWindowBehavior),
                new PropertyMetadata(null, new PropertyChangedCallback(OnOpenHelpWindowPropertyChanged)));

        static void OnOpenHelpWindowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var window = d as Window;
            if (window is null) {
                return;
            }
            // Read through the getter, which holds the new value at this point.
            var callback = GetOpenHelpWindow(d);
            if (callback is null) {
                return;
            }
            var helpWindow = new HelpWindow() {
                Owner = window
            };
            var helpViewModel = new HelpWindowViewModel();
            helpWindow.DataContext = helpViewModel;
            helpWindow.ShowDialog();
            // Called only after ShowDialog returns.
            callback();
        }

        public static Action GetOpenHelpWindow(DependencyObject target) {
            return (Action)target.GetValue(OpenHelpWindowProperty);
        }
        public static void SetOpenHelpWindow(DependencyObject target, Action value) {
            target.SetValue(OpenHelpWindowProperty, value);
        }
    }
}
