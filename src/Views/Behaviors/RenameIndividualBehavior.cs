/*
 * Drives in-place renaming of an entry through two TextBoxes, one for the name and one for the
 * extension. NameSelectMode and ExtentionSelectMode unlock and focus a box with the caret at the
 * start, at the end, or over its text, and the name box is also shown. NotSelect hands focus back
 * to the parent Panel and locks the box again. The delegate set through RenameCallBack is kept in
 * one static field shared by every box. It is called with the box's text when the name box goes to
 * DuringRename, or when the extension box leaves its editing modes. AttachLostFocus hooks
 * LostFocus so the name box returns to NotSelect when it loses focus.
 */
using StockFiler_MVVM.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using static StockFiler_MVVM.Model.FDInfo;

namespace StockFiler_MVVM.Views.Behaviors {
    //TextBoxのリネーム時のふるまい管理
    class RenameIndividualBehavior {
        #region ファイル名部分
        /// <summary>
        /// Defaults to NotSelect. Callbacks fire only on a change, so setting the current mode
        /// again does nothing.
        /// </summary>
        public static readonly DependencyProperty NameSelectModeProperty =
            DependencyProperty.RegisterAttached("NameSelectMode", typeof(EnumNameSelectMode), typeof(RenameIndividualBehavior),
                new PropertyMetadata(EnumNameSelectMode.NotSelect, new PropertyChangedCallback(onNameSelectModeChanged)));

        /// <summary>
        /// Shared by all boxes: the delegate set most recently on any element is the one every box
        /// invokes.
        /// </summary>
        static Action<string> renameCallBack;

        public static EnumNameSelectMode GetNameSelectMode(DependencyObject target) {
            return (EnumNameSelectMode)target.GetValue(NameSelectModeProperty);
        }

        public static void SetNameSelectMode(DependencyObject target, EnumNameSelectMode value) {
            target.SetValue(NameSelectModeProperty, value);
        }

        /// <summary>
        /// Example: SelectEnd on a box holding "report" makes it visible and editable, focuses it,
        /// and puts the caret at index 6 with nothing selected.
        /// </summary>
        static void onNameSelectModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            TextBox textBox = d as TextBox;
            if (textBox is null) { return; }

            if ((EnumNameSelectMode)e.NewValue == EnumNameSelectMode.SelectFirst) {
                textBox.Visibility = Visibility.Visible;
                textBox.Focusable = true;
                textBox.IsReadOnly = false;
                textBox.Focus();
                textBox.Select(0, 0);
            } else if ((EnumNameSelectMode)e.NewValue == EnumNameSelectMode.SelectEnd) {
                textBox.Visibility = Visibility.Visible;
                textBox.Focusable = true;
                textBox.IsReadOnly = false;
                textBox.Focus();
                textBox.Select(textBox.Text.Length, 0);
            } else if ((EnumNameSelectMode)e.NewValue == EnumNameSelectMode.SelectAll) {
                textBox.Visibility = Visibility.Visible;
                textBox.Focusable = true;
                textBox.IsReadOnly = false;
                textBox.Focus();
                textBox.SelectAll();
            } else if ((EnumNameSelectMode)e.NewValue == EnumNameSelectMode.DuringRename) {
                // DuringRename only reports the current text. Visibility, focus and read-only
                // state stay as they are.
                renameCallBack?.Invoke(textBox.Text);
            } else {
                // Every other value, NotSelect included, ends editing. The box must sit directly
                // in a Panel in the logical tree. Focus moves to that Panel before the box is
                // hidden, so the box does not keep keyboard focus.
                Panel panel = LogicalTreeHelper.GetParent(textBox) as Panel;
                panel.Focusable = true;
                panel.Focus();
                // Hidden, not Collapsed, so the box keeps its layout space.
                textBox.Visibility = Visibility.Hidden;
                textBox.Focusable = false;
                textBox.IsReadOnly = true;
            }
        }
        #endregion

        #region ファイル拡張子部分
        public static readonly DependencyProperty ExtentionSelectModeProperty =
            DependencyProperty.RegisterAttached("ExtentionSelectMode", typeof(EnumNameSelectMode), typeof(RenameIndividualBehavior),
                new PropertyMetadata(EnumNameSelectMode.NotSelect, new PropertyChangedCallback(onExtentionSelectModeChanged)));

        public static EnumNameSelectMode GetExtentionSelectMode(DependencyObject target) {
            return (EnumNameSelectMode)target.GetValue(ExtentionSelectModeProperty);
        }

        public static void SetExtentionSelectMode(DependencyObject target, EnumNameSelectMode value) {
            target.SetValue(ExtentionSelectModeProperty, value);
        }

        /// <summary>
        /// Handles the same modes as the name box, but the extension box is never shown or hidden
        /// here. Its text is reported when it leaves an editing mode, not on DuringRename.
        /// </summary>
        static void onExtentionSelectModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            TextBox textBox = d as TextBox;
            if (textBox is null) { return; }

            if ((EnumNameSelectMode)e.NewValue == EnumNameSelectMode.SelectFirst) {
                textBox.Focusable = true;
                textBox.IsReadOnly = false;
                textBox.Focus();
                textBox.Select(0, 0);
            } else if ((EnumNameSelectMode)e.NewValue == EnumNameSelectMode.SelectEnd) {
                textBox.Focusable = true;
                textBox.IsReadOnly = false;
                textBox.Focus();
                textBox.Select(textBox.Text.Length, 0);
            } else if ((EnumNameSelectMode)e.NewValue == EnumNameSelectMode.SelectAll) {
                textBox.Focusable = true;
                textBox.IsReadOnly = false;
                textBox.Focus();
                // The selection starts at index 1, leaving out the first character, and the length
                // is clamped to the text. For ".txt" the selected text is "txt".
                textBox.Select(1, textBox.Text.Length);
            } else {
                // Any other value, DuringRename included, ends editing here.
                Panel panel = LogicalTreeHelper.GetParent(textBox) as Panel;
                panel.Focusable = true;
                panel.Focus();
                textBox.Focusable = false;
                textBox.IsReadOnly = true;
                // Invoked after the box is locked, with the text it holds at that moment.
                renameCallBack?.Invoke(textBox.Text);
            }
        }
        #endregion

        #region リネームコールバック
        public static readonly DependencyProperty RenameCallBackProperty =
            DependencyProperty.RegisterAttached("RenameCallBack", typeof(Action<string>), typeof(RenameIndividualBehavior),
                new PropertyMetadata(null, new PropertyChangedCallback(onRenameCallBackChanged)));

        public static Action<string> GetRenameCallBack(DependencyObject target) {
            return (Action<string>)target.GetValue(RenameCallBackProperty);
        }
        public static void SetRenameCallBack(DependencyObject target, Action<string> value) {
            target.SetValue(RenameCallBackProperty, value);
        }

        static void onRenameCallBackChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Copies the new delegate into the static field; setting null clears it for every box.
            renameCallBack = GetRenameCallBack(d);
        }
        #endregion

        #region TextBoxのフォーカスアウト
        public static readonly DependencyProperty AttachLostFocusProperty =
            DependencyProperty.RegisterAttached("AttachLostFocus", typeof(bool), typeof(RenameIndividualBehavior),
                new PropertyMetadata(false, new PropertyChangedCallback(OnAttachLostFocusPropertyChanged)));

        /// <summary>
        /// The callback runs only on a change, so true and false alternate and the handler is added
        /// at most once per box.
        /// </summary>
        static void OnAttachLostFocusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            TextBox textBox = d as TextBox;
            if (textBox is null) { return; }

            if ((bool)e.NewValue == true) {
                textBox.LostFocus += OnLostFocus;
            } else {
                textBox.LostFocus -= OnLostFocus;
            }
        }
        /// <summary>
        /// Losing focus ends editing of the name box. Setting NotSelect goes through
        /// onNameSelectModeChanged, which focuses the parent Panel and hides the box. If the mode
        /// is already NotSelect, nothing happens.
        /// </summary>
        static void OnLostFocus(object sender, RoutedEventArgs e) {
            TextBox textBox = sender as TextBox;
            if (textBox is null) { return; }
            SetNameSelectMode(textBox, EnumNameSelectMode.NotSelect);
        }
        public static bool GetAttachLostFocus(DependencyObject target) {
            return (bool)target.GetValue(AttachLostFocusProperty);
        }
        public static void SetAttachLostFocus(DependencyObject target, bool value) {
            target.SetValue(AttachLostFocusProperty, value);
        }
        #endregion
    }
}
