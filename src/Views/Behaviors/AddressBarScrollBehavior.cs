using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views.Behaviors
{
    /// <summary>
    /// アドレスバーのスクロール制御
    /// </summary>
    class AddressBarScrollBehavior
    {
        public static readonly DependencyProperty AutoScrollProperty =
            DependencyProperty.RegisterAttached("AutoScroll", typeof(bool), typeof(AddressBarScrollBehavior),
                new PropertyMetadata(false, onAutoScrollChanged));

        private static void onAutoScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Skipped in the designer, so no window handler is hooked while editing.
            if (DesignerProperties.GetIsInDesignMode(d))
                return;

            // Only a ScrollViewer can be scrolled; on any other element the property does nothing.
            var scrollViewer = d as ScrollViewer;
            if (null == scrollViewer)
                return;

            // Keeps the right end of the address bar in view whenever the window resizes it. The
            // scroll viewer's own resizing needs no window, so the property can be set in markup;
            // false unhooks it, and setting it again hooks it once.
            scrollViewer.SizeChanged -= onSizeChanged;
            if ((bool)e.NewValue)
                scrollViewer.SizeChanged += onSizeChanged;
        }

        private static void onSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((ScrollViewer)sender).ScrollToRightEnd();
        }

        public static bool GetAutoScroll(DependencyObject target)
        {
            return (bool)target.GetValue(AutoScrollProperty);
        }

        public static void SetAutoScroll(DependencyObject target, bool value)
        {
            target.SetValue(AutoScrollProperty, value);
        }
    }
}
