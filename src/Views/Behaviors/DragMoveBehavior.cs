/*
 * Attached bool property that lets a left-button press on an element drag the window holding it.
 * Setting it true hooks a press handler that calls the window's DragMove, and setting it false
 * unhooks that handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockFiler_MVVM.Views.Behaviors
{
    internal class DragMoveBehavior
    {

        public static readonly DependencyProperty DragMoveProperty = DependencyProperty.RegisterAttached("DragMove", typeof(bool), typeof(DragMoveBehavior), new PropertyMetadata(false, onDragMove));

        private static void onDragMove(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement uiElement = d as UIElement;
            if (uiElement == null)
            {
                return;
            }


            // One handler while the property is true, none while it is false. DragMove needs the
            // element to sit in a Window with the left button down.
            uiElement.MouseLeftButtonDown -= onMouseLeftButtonDown;
            // Because the handler is removed just above, setting true twice still leaves only one
            // subscription.
            if ((bool)e.NewValue)
            {
                uiElement.MouseLeftButtonDown += onMouseLeftButtonDown;
            }

        }

        private static void onMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Window.GetWindow finds the window that hosts the element. The handler sits on the
            // bubbling MouseLeftButtonDown, so a child that marks the press handled keeps the
            // window still.
            Window.GetWindow((DependencyObject)sender).DragMove();
        }

        public static bool GetDragMove(DependencyObject target)
        {
            return (bool)target.GetValue(DragMoveProperty);
        }

        public static void SetDragMove(DependencyObject target, bool value)
        {
            target.SetValue(DragMoveProperty, value);
        }

    }
}
