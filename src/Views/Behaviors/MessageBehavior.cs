/*
 * Shows modal message dialogs from string attached properties set on a Window. Setting
 * ErrorMessage opens a MessageWindow1, and setting YesNoMessage opens a MessageWindow2. Each
 * dialog gets the text through its view model and is owned by the window. Callbacks fire only on a
 * change, so showing the same text twice needs the value to move away first, for example back to
 * empty. An empty value shows nothing.
 */
using StockFiler_MVVM.ViewModels;
using System.Windows;

namespace StockFiler_MVVM.Views.Behaviors {
    class MessageBehavior {
        public static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.RegisterAttached("ErrorMessage", typeof(string), typeof(MessageBehavior),
                new PropertyMetadata(string.Empty, new PropertyChangedCallback(ErrorMessagePropertyChanged)));

        public static string GetErrorMessage(DependencyObject target) {
            return (string)target.GetValue(ErrorMessageProperty);
        }
        public static void SetErrorMessage(DependencyObject target, string value) {
            target.SetValue(ErrorMessageProperty, value);
        }

        /// <summary>
        /// ShowDialog blocks here until the dialog closes, so the code that set the property waits
        /// until then.
        /// </summary>
        static void ErrorMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Window window = d as Window;
            if (window is null) { return; }

            if ((string)e.NewValue == string.Empty) { return; }

            var message = new MessageWindow1();
            var viewModel = new MessageWindow1ViewModel((string)e.NewValue);
            message.DataContext = viewModel;
            // Setting Owner ties the dialog to the window so it stays in front of it.
            message.Owner = window;

            message.ShowDialog();
        }

        public static readonly DependencyProperty YesNoMessageProperty =
            DependencyProperty.RegisterAttached("YesNoMessage", typeof(string), typeof(MessageBehavior),
                new PropertyMetadata(string.Empty, new PropertyChangedCallback(YesNoMessagePropertyChanged)));

        public static string GetYesNoMessage(DependencyObject target) {
            return (string)target.GetValue(YesNoMessageProperty);
        }
        public static void SetYesNoMessage(DependencyObject target, string value) {
            target.SetValue(YesNoMessageProperty, value);
        }

        /// <summary>
        /// Nothing is read from the dialog or its view model after it closes; any answer has to be
        /// carried by MessageWindow2ViewModel itself.
        /// </summary>
        static void YesNoMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Window window = d as Window;
            if (window is null) { return; }

            if ((string)e.NewValue == string.Empty) { return; }

            var message = new MessageWindow2();
            var viewModel = new MessageWindow2ViewModel((string)e.NewValue);
            message.DataContext = viewModel;
            message.Owner = window;

            message.ShowDialog();
        }
    }
}
