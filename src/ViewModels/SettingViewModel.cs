/*
 * Edits a Setting object in place. Each property passes SetProperty a ref to a field or array
 * element of that object, so changes made in the window go straight into the Setting given to the
 * constructor. The tab properties map tabs 1 to 5 onto indexes 0 to 4 of firstPath and
 * historyExtention, so both arrays need at least five elements. Keys set a one-letter accelerator,
 * move a focused combo box with J and K, or scroll.
 */
using StockFiler;
using StockFiler.ViewModels;
using StockFiler_MVVM.Model;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockFiler_MVVM.ViewModels
{
    class SettingViewModel : NotificationObject
    {
        /// <summary>
        /// This is held by reference, not copied, so the caller's object changes as the user edits.
        /// </summary>
        Setting setting;
        public SettingViewModel(Setting s)
        {
            setting = s;
            KeyDown = onKeyDown;
            ResetScrollPositionCallback = ResetScrollPosition;
        }
        public string HomePath
        {
            get { return setting.homePath; }
            set { SetProperty(ref setting.homePath, value); }
        }
        public string FirstPathInTab1
        {
            get { return setting.firstPath[0]; }
            set { SetProperty(ref setting.firstPath[0], value); }
        }
        public string FirstPathInTab2
        {
            get { return setting.firstPath[1]; }
            set { SetProperty(ref setting.firstPath[1], value); }
        }
        public string FirstPathInTab3
        {
            get { return setting.firstPath[2]; }
            set { SetProperty(ref setting.firstPath[2], value); }
        }
        public string FirstPathInTab4
        {
            get { return setting.firstPath[3]; }
            set { SetProperty(ref setting.firstPath[3], value); }
        }
        public string FirstPathInTab5
        {
            get { return setting.firstPath[4]; }
            set { SetProperty(ref setting.firstPath[4], value); }
        }
        public string HistoryExtentionInTab1
        {
            get { return setting.historyExtention[0]; }
            set { SetProperty(ref setting.historyExtention[0], value); }
        }
        public string HistoryExtentionInTab2
        {
            get { return setting.historyExtention[1]; }
            set { SetProperty(ref setting.historyExtention[1], value); }
        }
        public string HistoryExtentionInTab3
        {
            get { return setting.historyExtention[2]; }
            set { SetProperty(ref setting.historyExtention[2], value); }
        }
        public string HistoryExtentionInTab4
        {
            get { return setting.historyExtention[3]; }
            set { SetProperty(ref setting.historyExtention[3], value); }
        }
        public string HistoryExtentionInTab5
        {
            get { return setting.historyExtention[4]; }
            set { SetProperty(ref setting.historyExtention[4], value); }
        }
        public EnumMode FirstMode
        {
            get { return setting.firstMode; }
            set { SetProperty(ref setting.firstMode, value); }
        }

        private bool _windowCloseFlg = false;
        public bool WindowCloseFlg
        {
            get { return _windowCloseFlg; }
            private set { SetProperty(ref _windowCloseFlg, value); }
        }

        private string _selectAcceralator;
        public string SelectAcceralator
        {
            get { return _selectAcceralator; }
            private set { SetProperty(ref _selectAcceralator, value); }
        }

        private DelegateCommand _windowClose;
        public DelegateCommand WindowClose
        {
            get
            {
                return _windowClose ?? (_windowClose = new DelegateCommand(_ =>
                {
                    WindowCloseFlg = true;
                }));
            }
        }

        private Action<KeyEventArgs> _keyDown;
        public Action<KeyEventArgs> KeyDown { get { return _keyDown; } set { SetProperty(ref _keyDown, value); } }

        private double _scrollPosition = 0;
        public double ScrollPosition
        {
            get { return _scrollPosition; }
            set { SetProperty(ref _scrollPosition, value); }
        }
        private Action _resetScrollPositionCallback;
        public Action ResetScrollPositionCallback
        {
            get { return _resetScrollPositionCallback; }
            set { SetProperty(ref _resetScrollPositionCallback, value); }
        }
        void ResetScrollPosition()
        {
            ScrollPosition = 0;
        }

        /// <summary>
        /// In a text box, only Escape or Return is acted on: they clear the accelerator, and all
        /// other keys, letters included, go to the text box. A focused button takes a letter
        /// without Shift as the accelerator. With nothing of these focused, letters set the
        /// accelerator, Return clears it, and every key is marked handled.
        /// </summary>
        public void onKeyDown(KeyEventArgs e)
        {
            bool textBoxIsFocused = Keyboard.FocusedElement is TextBox;
            ComboBox focusedComboBox = Keyboard.FocusedElement as ComboBox;
            Button focusedButton = Keyboard.FocusedElement as Button;
            if (textBoxIsFocused)
            {
                if (e.Key == Key.Escape || e.Key == Key.Return) { SelectAcceralator = string.Empty; e.Handled = true; }
            }
            else if (focusedComboBox is not null)
            {
                // J moves the selection down but stops at the last item: with 3 items at index 2,
                // the test 2 < 2 fails and nothing changes. From no selection (-1), J selects item
                // 0. K moves up only from index 1 or more. Neither J nor K marks the key handled.
                if (e.Key == Key.Escape || e.Key == Key.Return) { SelectAcceralator = string.Empty; e.Handled = true; }
                else if (e.Key == Key.J) { if (focusedComboBox.SelectedIndex < focusedComboBox.Items.Count - 1) focusedComboBox.SelectedIndex++; }
                else if (e.Key == Key.K && focusedComboBox.SelectedIndex >= 1) { focusedComboBox.SelectedIndex--; }
            }
            else if (focusedButton is not null)
            {
                // A letter replaces SelectAcceralator each time, so after any key its value is one
                // lowercase letter, empty, or still its initial null.
                if (e.Key >= Key.A && e.Key <= Key.Z
                    && Keyboard.Modifiers != ModifierKeys.Shift) { 
                    SelectAcceralator = e.Key.ToString().ToLower();
                    e.Handled = true;
                }
            }
            else
            {
                if (e.Key == Key.Return) SelectAcceralator = "";
                else if (e.Key >= Key.A && e.Key <= Key.Z
                    && Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    SelectAcceralator = e.Key.ToString().ToLower();
                }
                e.Handled = true;
            }

            // Scrolling runs after the focus branch, so OemPlus and Oem1 move the offset by 100
            // even while a text box has focus, unless exactly Shift or exactly Control is held.
            if (e.Key == Key.OemPlus && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition += 100;
            else if (e.Key == Key.Oem1 && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition -= 100;
        }
    }
}
