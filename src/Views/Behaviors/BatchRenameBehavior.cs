/*
 * Attached properties that control the text boxes on the batch rename screen. isTextSelect
 * switches a box between editable and focused, or read-only and unfocusable with focus handed to
 * its parent panel. ClickTextBox holds an int callback: while it is set, pressing the mouse on a
 * box reports which box was pressed, losing focus reports 2, and hovering shows an I-beam cursor.
 * Turning isTextSelect off therefore also fires the callback with 2, because moving focus to the
 * panel raises LostFocus on the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockFiler_MVVM.Views.Behaviors
{
    /// <summary>
    /// 一括リネーム画面の動作制御
    /// </summary>
    class BatchRenameBehavior
    {
        #region プロパティ
        public static readonly DependencyProperty isTextSelectProperty =
           DependencyProperty.RegisterAttached("isTextSelect", typeof(bool), typeof(BatchRenameBehavior),
               new PropertyMetadata(false, IsTextSelectPropertyChanged));

        public static bool GetisTextSelect(DependencyObject target)
        {
            return (bool)target.GetValue(isTextSelectProperty);
        }

        public static void SetisTextSelect(DependencyObject target, bool value)
        {
            target.SetValue(isTextSelectProperty, value);
        }

        private static void IsTextSelectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox tb = d as TextBox;
            if (tb == null)
                return;

            if ((bool)e.NewValue)
            {
                tb.Focusable = true;
                tb.IsReadOnly = false;
                tb.Focus();
            }
            else
            {
                // The parent is taken from the logical tree and cast to Panel. The panel is made
                // focusable and given focus before the box becomes unfocusable and read-only.
                Panel p = LogicalTreeHelper.GetParent(tb) as Panel;
                p.Focusable = true;
                p.Focus();
                tb.Focusable = false;
                tb.IsReadOnly = true;
            }
        }

        public static readonly DependencyProperty ClickTextBoxProperty =
           DependencyProperty.RegisterAttached("ClickTextBox", typeof(Action<int>), typeof(BatchRenameBehavior),
               new PropertyMetadata(null, OnClickTextBoxPropertyChanged));

        private static void OnClickTextBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox tb = d as TextBox;
            if (tb == null)
                return;

            // A non-null callback attaches all four handlers, and null detaches them. The handlers
            // read the callback from the box each time they run, so they always use the value
            // currently set.
            if (e.NewValue != null)
            {
                tb.PreviewMouseDown += OnMouseDown;
                tb.LostFocus += OnLostFocus;
                tb.MouseEnter += OnMouseEnter;
                tb.MouseLeave += OnMouseLeave;
            }
            else
            {
                tb.PreviewMouseDown -= OnMouseDown;
                tb.LostFocus -= OnLostFocus;
                tb.MouseEnter -= OnMouseEnter;
                tb.MouseLeave -= OnMouseLeave;
            }
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application, so leaving the box sets it to the
            // arrow explicitly instead of restoring a per-element cursor.
            Mouse.OverrideCursor = Cursors.IBeam;
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private static void OnLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
                return;

            Action<int> ac = GetClickTextBox(tb);
            ac(2);
        }

        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
                return;

            Action<int> ac = GetClickTextBox(tb);

            // The choice depends on the box's name: BeforeTextBox gives 0 and AfterTextBox gives
            // 1. A box with any other name receives nothing on mouse down, although it still
            // reports 2 when it loses focus.
            if (tb.Name == "BeforeTextBox")
            {
                ac(0);
            }
            else if (tb.Name == "AfterTextBox")
            {
                ac(1);
            }
        }

        public static Action<int> GetClickTextBox(DependencyObject target)
        {
            return (Action<int>)target.GetValue(ClickTextBoxProperty);
        }

        public static void SetClickTextBox(DependencyObject target, Action<int> value)
        {
            target.SetValue(ClickTextBoxProperty, value);
        }
        #endregion
    }
}
