/*
 * Backs a yes/no confirmation dialog that lists pending renames. The constructor copies the given
 * list into an observable collection and exposes the key handler and the scroll reset as bindable
 * delegate properties. The two commands only raise flags; closing the window and choosing its
 * result are left to whatever binds WindowCloseWithYesFlg and WindowCloseWithNoFlg. Key presses
 * move ScrollPosition in steps, and ResetScrollPositionCallback sets it back to 0.
 */
using StockFiler;
using StockFiler_MVVM.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace StockFiler_MVVM.ViewModels
{
    class ConfirmRenameWindowViewModel : NotificationObject
    {
        public ConfirmRenameWindowViewModel(List<RenameObject> renameObjects) {
            // The items are copied into a new collection, so later changes to the caller's list do
            // not show here.
            RenameObjects = new ObservableCollection<RenameObject>(renameObjects);
            KeyDown = onKeyDown;
            ResetScrollPositionCallback = ResetScrollPosition;
        }

        private ObservableCollection<RenameObject> _renameObjects;
        public ObservableCollection<RenameObject> RenameObjects
        {
            get { return _renameObjects; }
            private set { SetProperty(ref _renameObjects, value); }
        }

        /// <summary>
        /// Nothing in this class sets either flag back to false, so each one goes from false to
        /// true at most once.
        /// </summary>
        private bool _windowCloseWithYesFlg = false;
        public bool WindowCloseWithYesFlg
        {
            get { return _windowCloseWithYesFlg; }
            private set { SetProperty(ref _windowCloseWithYesFlg, value); }
        }

        private bool _windowCloseWithNoFlg = false;
        public bool WindowCloseWithNoFlg
        {
            get { return _windowCloseWithNoFlg; }
            private set { SetProperty(ref _windowCloseWithNoFlg, value); }
        }

        private DelegateCommand _windowCloseWithYes;
        public DelegateCommand WindowCloseWithYes
        {
            get
            {
                return _windowCloseWithYes ?? (_windowCloseWithYes = new DelegateCommand(_ =>
                {
                    WindowCloseWithYesFlg = true;
                }));
            }
        }

        private DelegateCommand _windowCloseWithNo;
        public DelegateCommand WindowCloseWithNo
        {
            get
            {
                return _windowCloseWithNo ?? (_windowCloseWithNo = new DelegateCommand(_ =>
                {
                    WindowCloseWithNoFlg = true;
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
        /// OemPlus adds to the scroll offset and Oem1 subtracts from it. The step is 100, or 300
        /// when Shift alone is held. No bound is applied, so the value can drop below 0. Other
        /// modifier mixes count as the plain case: with Shift and Control together, Modifiers
        /// equals neither Shift nor Control, so OemPlus adds 100. Control alone matches no branch.
        /// </summary>
        public void onKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.OemPlus && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition += 100;
            else if (e.Key == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition += 300;
            else if (e.Key == Key.Oem1 && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition -= 100;
            else if (e.Key == Key.Oem1 && Keyboard.Modifiers == ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition -= 300;
        }
    }
}
