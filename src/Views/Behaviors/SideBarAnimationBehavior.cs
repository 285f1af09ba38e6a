/*
 * Slides a highlight border vertically to the side panel button for the current mode. Setting the
 * attached Mode property on a Border finds the SidePanelButton descendants of the border's logical
 * parent. It takes the buttons at the old and new mode values as list indexes, then animates a
 * fresh TranslateTransform between their vertical offsets over 300 ms.
 */
using StockFiler.ViewModels;
using StockFiler_MVVM.UserControls;
using StockFiler_MVVM.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace StockFiler_MVVM.Views.Behaviors
{
    class SideBarAnimationBehavior
    {
        static void onModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var targetBorder = d as Border;
            if (targetBorder is null) return;
            if (e.OldValue == e.NewValue) return;
            // The first mode is bound before layout: the buttons are measured once the border is
            // loaded.
            if (!targetBorder.IsLoaded)
            {
                // The handler removes itself before replaying the change with the same old and new
                // values, so it runs once per deferred change.
                RoutedEventHandler onLoaded = null;
                onLoaded = (s, a) => { targetBorder.Loaded -= onLoaded; onModePropertyChanged(d, e); };
                targetBorder.Loaded += onLoaded;
                return;
            }

            var parent = LogicalTreeHelper.GetParent(targetBorder);
            var descendants = parent.Descendants<SidePanelButton>();
            if (descendants is null) return;

            // The enum value is used as a list index, so the button order must follow the order of
            // EnumMode's values. A value past the last button throws.
            var oldIndex = (int)e.OldValue;
            var newIndex = (int)e.NewValue;
            var oldButtonPosition = descendants.ToList()[oldIndex].TranslatePoint(new Point(0, 0), (UIElement)parent);
            var newButtonPosition = descendants.ToList()[newIndex].TranslatePoint(new Point(0, 0), (UIElement)parent);

            // From is set explicitly, so each change starts at the old button's position even if
            // an earlier slide is still running.
            var animation = new DoubleAnimation
            {
                From = oldButtonPosition.Y,
                To = newButtonPosition.Y,
                Duration = TimeSpan.FromMilliseconds(300),
            };
            targetBorder.RenderTransform = new TranslateTransform();
            targetBorder.RenderTransform.BeginAnimation(TranslateTransform.YProperty, animation);
        }

        public static readonly DependencyProperty ModeProperty = DependencyProperty.RegisterAttached(
            "Mode", typeof(EnumMode), typeof(SideBarAnimationBehavior), new PropertyMetadata(EnumMode.Folder, onModePropertyChanged));
        public static EnumMode GetMode(DependencyObject target) =>
            (EnumMode)target.GetValue(ModeProperty);
        public static void SetMode(DependencyObject target, EnumMode value) =>
            target.SetValue(ModeProperty, value);
    }
}
