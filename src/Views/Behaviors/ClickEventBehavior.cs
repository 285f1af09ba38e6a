/*
 * Attached property that turns ribbon-bar text blocks into clickable items through a string
 * callback. While a callback is set, releasing the left mouse button over a block reads the
 * block's data context as FDInfo and passes its Acceralator value to the callback. Blocks whose
 * data context is not an FDInfo ignore the click. Entering or leaving a block sets the
 * application-wide override cursor to the arrow.
 */
using StockFiler_MVVM.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockFiler_MVVM.Views.Behaviors
{
    /// <summary>
    /// リボンバーのクリック制御
    /// </summary>
    class ClickEventBehavior
    {
        public static readonly DependencyProperty ClickCallBackProperty =
            DependencyProperty.RegisterAttached("ClickCallBack", typeof(Action<string>), typeof(ClickEventBehavior),
                new PropertyMetadata(null, ClickCallBackPropertyChanged));

        private static void ClickCallBackPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = d as TextBlock;
            if (textBlock == null)
                return;

            // The three handlers are added together when a non-null callback is set, and all three
            // are removed when it is cleared.
            if (e.NewValue != null)
                textBlock.PreviewMouseLeftButtonUp += onMouseUp;
            else
                textBlock.PreviewMouseLeftButtonUp -= onMouseUp;

            if (e.NewValue != null)
                textBlock.MouseEnter += onMouseEnter;
            else
                textBlock.MouseEnter -= onMouseEnter;

            if (e.NewValue != null)
                textBlock.MouseLeave += onMouseLeave;
            else
                textBlock.MouseLeave -= onMouseLeave;
        }

        public static Action<string> GetClickCallBack(DependencyObject target)
        {
            return (Action<string>)target.GetValue(ClickCallBackProperty);
        }

        public static void SetClickCallBack(DependencyObject target, Action<string> value)
        {
            target.SetValue(ClickCallBackProperty, value);
        }

        private static void onMouseUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock == null)
                return;

            FDInfo d = textBlock.DataContext as FDInfo;
            if (d == null)
                return;

            // The callback is read from the block at release time, so a callback replaced after
            // setup is still the one that gets called.
            var callBack = GetClickCallBack(sender as DependencyObject);
            callBack(d.Acceralator);
        }

        private static void onMouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private static void onMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }
    }
}
