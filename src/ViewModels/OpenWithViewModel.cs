/*
 * Backs an "open with" picker that launches a registered program on one file. Depending on what
 * has keyboard focus, a key press edits a text box, builds KeyBuffer from letters, or scrolls.
 * After every press, ProcessKeyBuffer compares the buffer with each program's accelerator and
 * starts a match with ExecutedFilePath as its argument. The program list lives in the shared
 * ExeManager, which this class reads and changes through Add and Remove.
 */
using StockFiler;
using StockFiler_MVVM.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockFiler_MVVM.ViewModels
{
    class OpenWithViewModel : NotificationObject
    {
        private ExeManager _exeManager;
        private string ExecutedFilePath;
        public OpenWithViewModel(ExeManager exeManager, string executedFilePath) {
            _exeManager = exeManager;
            ExecutedFilePath = executedFilePath;

            KeyDown = onKeyDown;
            ResetScrollPositionCallback = ResetScrollPosition;
        }
        /// <summary>
        /// Each read builds a new collection from exeFiles, so the view gets a snapshot. The setter
        /// replaces exeFiles itself with a list copied from the value. AddExeFile assigns through
        /// this setter after adding, so the change goes through SetProperty.
        /// </summary>
        public ObservableCollection<ExeFile> ExeManager {
            get { return new ObservableCollection<ExeFile>(_exeManager.exeFiles); }
            set { SetProperty(ref _exeManager.exeFiles, new List<ExeFile>(value)); }
        }


        private bool _windowCloseFlg = false;
        public bool WindowCloseFlg
        {
            get { return _windowCloseFlg; }
            private set { SetProperty(ref _windowCloseFlg, value); }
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

        private string _selectAcceralator;
        public string SelectAcceralator
        {
            get { return _selectAcceralator; }
            private set { SetProperty(ref _selectAcceralator, value); }
        }

        private string _keyBuffer;
        public string KeyBuffer
        {
            get { return _keyBuffer; }
            private set { SetProperty(ref _keyBuffer, value); }
        }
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


        private string _errorMessage = "";
        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set { SetProperty(ref _errorMessage, value); }
        }

        private Action<KeyEventArgs> _keyDown;
        public Action<KeyEventArgs> KeyDown { get { return _keyDown; } set { SetProperty(ref _keyDown, value); } }

        private string _newExeFilePath = "";
        public string NewExeFilePath
        {
            get { return _newExeFilePath; }
            set { SetProperty(ref _newExeFilePath, value); }
        }
        /// <summary>
        /// Focus decides what a key means. In a text box, Escape clears the accelerator and Return
        /// adds NewExeFilePath. On a button, a letter without Shift replaces KeyBuffer with just
        /// that letter. Elsewhere, letters append, so typing a then b gives "ab". Return clears
        /// both the buffer and the accelerator, and every key is marked handled. In the last two
        /// cases, Shift+OemPlus sets the accelerator to "+".
        /// </summary>
        public void onKeyDown(KeyEventArgs e)
        {
            bool textBoxIsFocused = Keyboard.FocusedElement is TextBox;
            Button focusedButton = Keyboard.FocusedElement as Button;
            if (textBoxIsFocused)
            {
                if (e.Key == Key.Escape) { SelectAcceralator = string.Empty; e.Handled = true; }
                else if (e.Key == Key.Return)
                {
                    AddExeFile();
                    SelectAcceralator = string.Empty;
                    e.Handled = true;
                }
            }
            else if (focusedButton is not null)
            {
                if (e.Key >= Key.A && e.Key <= Key.Z
                    && Keyboard.Modifiers != ModifierKeys.Shift) {
                    KeyBuffer = e.Key.ToString().ToLower();
                    e.Handled = true;
                }
                else if (e.Key == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    SelectAcceralator = "+";
                    e.Handled = true;
                }
            }
            else
            {
                if (e.Key == Key.Return) { KeyBuffer = ""; SelectAcceralator = ""; }
                else if (e.Key >= Key.A && e.Key <= Key.Z
                    && Keyboard.Modifiers != ModifierKeys.Shift) { KeyBuffer += e.Key.ToString().ToLower(); }
                else if (e.Key == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    SelectAcceralator = "+";
                }
                e.Handled = true;
            }

            // This step runs after the focus branch for every key, whatever has focus. OemPlus and
            // Oem1 scroll by 100, and Backspace drops the last buffered letter. Backspace on an
            // empty or null buffer does nothing.
            if (e.Key == Key.OemPlus && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) { ScrollPosition += 100; }
            else if (e.Key == Key.Oem1 && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) { ScrollPosition -= 100; }
            else if (e.Key == Key.Back && !string.IsNullOrEmpty(KeyBuffer)) KeyBuffer = KeyBuffer.Substring(0, KeyBuffer.Length - 1);

            // This runs after every key, including keys typed into the text box.
            ProcessKeyBuffer();
        }

        /// <summary>
        /// The whole buffer must equal an accelerator. With entries "a" and "ab", typing a launches
        /// the first one before b can be typed. After a match, WindowCloseFlg is set whether or not
        /// the launch worked.
        /// </summary>
        private void ProcessKeyBuffer()
        {
            for (int i = 0; i < _exeManager.exeFiles.Count; i++)
            {
                if (_exeManager.exeFiles[i].Acceralator == KeyBuffer)
                {
                    try
                    {
                        // The path goes as one argument, spaces and all.
                        Process.Start(_exeManager.exeFiles[i].Path, new[] { ExecutedFilePath });
                    }
                    catch (Win32Exception e)
                    {
                        // Process.Start reports a program it cannot start with a Win32Exception.
                        // That entry is then removed from the manager by its index.
                        ShowErrorMesssage(e.Message);
                        _exeManager.Remove(i);
                    }
                    catch (Exception e)
                    {
                        ShowErrorMesssage(e.Message);
                    }
                    WindowCloseFlg = true;
                }
            }
        }
        /// <summary>
        /// ErrorMessage holds the text only between the two assignments and is empty again when
        /// this returns, so the next error is again a change from empty.
        /// </summary>
        private void ShowErrorMesssage(string m)
        {
            ErrorMessage = m;
            ErrorMessage = string.Empty;
        }
        /// <summary>
        /// On success, the path box is cleared and the list is republished through the ExeManager
        /// property. On failure, the typed path stays in the box and only an error message is set.
        /// A missing file gets a fixed message instead of the exception text.
        /// </summary>
        private void AddExeFile()
        {
            try
            {
                _exeManager.Add(NewExeFilePath);
                NewExeFilePath = string.Empty;
                ExeManager = new ObservableCollection<ExeFile>(_exeManager.exeFiles);
            }
            catch (FileNotFoundException)
            {
                ShowErrorMesssage("ファイルが見つかりません。");
            }
            catch (Exception e)
            {
                ShowErrorMesssage(e.Message);
            }
        }
    }
}
