/*
 * Scrolls a ScrollViewer by a relative amount given through an attached property. A non-zero
 * ScrollPosition is added to the current vertical offset, then ResetScrollPositionCallback is
 * called, so the source can set the amount back to 0 and the same step can be applied again. Zero
 * is the idle state and does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views.Behaviors {
    class ScrollBehavior {
        public static readonly DependencyProperty ScrollPositionProperty =
            DependencyProperty.RegisterAttached("ScrollPosition", typeof(double), typeof(ScrollBehavior),
                new PropertyMetadata(0.0d, new PropertyChangedCallback(OnScroll)));

        static void OnScroll(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Zero is skipped so that resetting the amount to 0 does not start another scroll.
            if ((double)e.NewValue == 0.0d) { return; }
            var scrollViewer = d as ScrollViewer;
            if (scrollViewer is null) { return; }
            var callback = GetResetScrollPositionCallback(d);
            // Without a reset callback nothing scrolls, even for a non-zero amount.
            if(callback is null) { return; }
            // Example: an offset of 120 and an amount of -40 scroll to 80. ScrollToVerticalOffset
            // keeps the result within the scrollable range.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + (double)e.NewValue);
            callback();
        }

        public static double GetScrollPosition(DependencyObject target) {
            return (double)target.GetValue(ScrollPositionProperty);
        }
        public static void SetScrollPosition(DependencyObject target, double value) {
            target.SetValue(ScrollPositionProperty, value);
        }

        public static readonly DependencyProperty ResetScrollPositionCallbackProperty =
            DependencyProperty.RegisterAttached("ResetScrollPositionCallback", typeof(Action), typeof(ScrollBehavior),
                new PropertyMetadata());

        public static Action GetResetScrollPositionCallback(DependencyObject target) {
            return (Action)target.GetValue(ResetScrollPositionCallbackProperty);
        }
        public static void SetResetScrollPositionCallback(DependencyObject target, Action value) {
            target.SetValue(ResetScrollPositionCallbackProperty, value);
        }
    }
}
