using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views.Behaviors
{
    /// <summary>
    /// Lets the user drag the host window by pressing the left button on the element.
    /// </summary>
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


            // The handler is added on every change, including a change back to false, and never
            // removed. DragMove needs the element to sit in a Window with the left button down.
            uiElement.MouseLeftButtonDown += (s, ea) => { Window.GetWindow(uiElement).DragMove(); };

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
