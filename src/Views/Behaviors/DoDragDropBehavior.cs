using StockFiler_MVVM.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockFiler_MVVM.Views.Behaviors
{
    /// <summary>
    /// Attached behaviour for TextBlocks: a left-button drag reports the item's path to the DoDrag
    /// callback, then starts a file drag offering Copy or Move, and reports null when it ends.
    /// </summary>
    class DoDragDropBehavior
    {
        // Execute d&d

        /// <summary>
        /// Where the left button went down; a shorter move than the system's drag distance is
        /// still a click.
        /// </summary>
        private static Point pressPoint;

        public static readonly DependencyProperty DoDragProperty = DependencyProperty.RegisterAttached("DoDrag", typeof(Action<DependencyObject, string>), typeof(DoDragDropBehavior), new PropertyMetadata(null, DoDragPropertyChanged));

        private static void DoDragPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            TextBlock uiElement = d as TextBlock;

            if (uiElement == null)
            {
                return;
            }

            // A new non-null callback over an old one unhooks the old handlers first, so each
            // runs once per move.
            if (e.NewValue != null)
            {
                uiElement.PreviewMouseLeftButtonDown -= OnMouseDown;
                uiElement.PreviewMouseMove -= OnMouseMove;
                uiElement.PreviewMouseLeftButtonDown += OnMouseDown;
                uiElement.PreviewMouseMove += OnMouseMove;
            }
            else
            {
                uiElement.PreviewMouseLeftButtonDown -= OnMouseDown;
                uiElement.PreviewMouseMove -= OnMouseMove;
            }
        }

        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            pressPoint = e.GetPosition(null);
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;

            if (textBlock == null)
            {
                return;
            }

            // PreviewMouseMove fires for any movement; only moves with the left button held, as
            // far as the system's drag distance, start a drag.
            Vector moved = e.GetPosition(null) - pressPoint;
            if (e.LeftButton == MouseButtonState.Pressed
                && (Math.Abs(moved.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moved.Y) >= SystemParameters.MinimumVerticalDragDistance))
            {
                var doDrag = GetDoDrag(textBlock);
                // The TextBlock's DataContext must be an FDInfo; the callback is invoked before
                // the drag begins.
                FDInfo fDInfo = textBlock.DataContext as FDInfo;

                doDrag(textBlock, fDInfo.FullPath);

                DataObject data = new DataObject(DataFormats.FileDrop, new string[] { fDInfo.FullPath });

                // DoDragDrop blocks until the drop completes or is cancelled.
                DragDrop.DoDragDrop(textBlock, data, DragDropEffects.Copy | DragDropEffects.Move);
                doDrag(textBlock, null);

            }


        }

        public static Action<DependencyObject, string> GetDoDrag(DependencyObject target)
        {
            return (Action<DependencyObject, string>)target.GetValue(DoDragProperty);
        }

        public static void SetDoDrag(DependencyObject target, Action<DependencyObject, string> value)
        {
            target.SetValue(DoDragProperty, value);
        }


    }
}
