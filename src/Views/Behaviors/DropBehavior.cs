/*
 * Attached behaviour that makes an ItemsControl accept dropped files and hand their paths to a
 * callback. While a file drag is over the control, the preview drag-over handler sets the offered
 * effect from the held modifier keys. On drop, the file-path array goes to the callback.
 */
using StockFiler_MVVM.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockFiler_MVVM.Views.Behaviors
{
    internal class DropBehavior
    {

        public static readonly DependencyProperty DropCallbackProperty = DependencyProperty.RegisterAttached("DropCallback", typeof(Action<string[]>), typeof(DropBehavior), new PropertyMetadata(null, OnDropCallbackPropertyChanged));

        private static void OnDropCallbackPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ItemsControl uiElement = d as ItemsControl;
            if (e.NewValue != null)
            {
                uiElement.Drop += OnDrop;
                uiElement.PreviewDragOver += OnDragOver;
            }
            else
            {
                uiElement.Drop -= OnDrop;
                uiElement.PreviewDragOver -= OnDragOver;

            }
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            ItemsControl itemsControl = sender as ItemsControl;

            // FileDrop data is an array of path strings; a drop in another format gives null and
            // is ignored.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null)
            {
                return;
            }
            // The callback is read at drop time, so the most recently set value is the one that
            // runs.
            var dropCallback = GetDropCallback(itemsControl);
            dropCallback(files);


        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            // Passing true lets data that can be converted to FileDrop count as present.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {

                // Effects follow exactly which modifiers are held. With none, or any other mix,
                // the effect is Copy; Ctrl+Shift also gives Copy, since it matches neither single
                // key. Shift alone gives Move, and Ctrl alone gives None.
                if (Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control)
                {
                    e.Effects = DragDropEffects.Copy;
                }
                // Shift
                else if (e.Data.GetDataPresent(DataFormats.FileDrop, true) && Keyboard.Modifiers == ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control)
                {
                    e.Effects = DragDropEffects.Move;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }


            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            // Marking the preview event handled stops the control's own drag-over handling from
            // replacing these effects.
            e.Handled = true;
        }

        public static Action<string[]> GetDropCallback(DependencyObject target)
        {
            return (Action<string[]>)target.GetValue(DropCallbackProperty);
        }

        public static void SetDropCallback(DependencyObject target, Action<string[]> value)
        {
            target.SetValue(DropCallbackProperty, value);
        }
    }
}
