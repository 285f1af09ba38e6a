/*
 * Routes a window's PreviewKeyDown events to a delegate held in an attached property. KeyBindMode
 * hooks or unhooks one static handler on the Window. On each key press that handler reads
 * KeyDownCallBack from the window that raised the event and calls it with the event args. Because
 * the callback is read at each key press, it can be set before or after KeyBindMode.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace StockFiler_MVVM.Views.Behaviors {
    class KeyBindingBehavior {
        #region キーバインディング
        public static readonly DependencyProperty KeyBindModeProperty =
            DependencyProperty.RegisterAttached("KeyBindMode", typeof(bool), typeof(KeyBindingBehavior),
                new PropertyMetadata(false, new PropertyChangedCallback(onKeyBindModePropertyChanged)));

        public static bool GetKeyBindMode(DependencyObject target) {
            return (bool)target.GetValue(KeyBindModeProperty);
        }
        public static void SetKeyBindMode(DependencyObject target, bool value) {
            target.SetValue(KeyBindModeProperty, value);
        }

        /// <summary>
        /// True hooks one handler, however often it is set; false unhooks it. The target must be a
        /// Window, or the cast gives null and the next line throws.
        /// </summary>
        static void onKeyBindModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // In the designer no handler is attached, so design-time previews get no key routing.
            if (DesignerProperties.GetIsInDesignMode(d)) {
                return;
            }
            (d as Window).Focusable = true;
            (d as Window).PreviewKeyDown -= onKeyDown;
            if ((bool)e.NewValue) {
                (d as Window).PreviewKeyDown += onKeyDown;
            }
        }

        /// <summary>
        /// The handler looks up the sender's own callback, so one static handler serves every
        /// window that turns the mode on. As a preview event, it reaches the callback before
        /// focused controls see the key, so setting e.Handled there stops the key from reaching
        /// them.
        /// </summary>
        static void onKeyDown(object sender, KeyEventArgs e) {
            GetKeyDownCallBack((Window)sender)(e);
        }

        /// <summary>
        /// Default metadata leaves this null.
        /// </summary>
        public static readonly DependencyProperty KeyDownCallBackProperty =
            DependencyProperty.RegisterAttached("KeyDownCallBack", typeof(Action<KeyEventArgs>), typeof(KeyBindingBehavior),
                new PropertyMetadata());

        public static Action<KeyEventArgs> GetKeyDownCallBack(DependencyObject target) {
            return (Action<KeyEventArgs>)target.GetValue(KeyDownCallBackProperty);
        }
        public static void SetKeyDownCallBack(DependencyObject target, Action<KeyEventArgs> value) {
            target.SetValue(KeyDownCallBackProperty, value);
        }
        #endregion
    }
}
