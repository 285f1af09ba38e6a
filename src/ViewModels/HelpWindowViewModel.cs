/*
 * Backs a help window with three parts: a close command, a command that opens a support web page
 * through the shell, and key-driven scrolling. The constructor exposes onKeyDown and
 * ResetScrollPosition as bindable delegates, so the view can forward key presses and reset the
 * offset to 0.
 */
using StockFiler;
using System;
using System.Windows.Input;

namespace StockFiler_MVVM.ViewModels
{
    class HelpWindowViewModel : NotificationObject
    {
        public HelpWindowViewModel()
        {
            KeyDown = onKeyDown;
            ResetScrollPositionCallback = ResetScrollPosition;
        }

        /// <summary>
        /// Only the WindowClose command sets this, and nothing here sets it back to false.
        /// </summary>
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

        private DelegateCommand _openUrl;
        public DelegateCommand OpenUrl
        {
            get
            {
                return _openUrl ?? (_openUrl = new DelegateCommand(_ =>
                {
                    // UseShellExecute lets the operating system choose the handler for the web
                    // address. Without the shell, Process.Start would try to run the address as a
                    // program file.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.support-site.example/?page_id=426") { UseShellExecute = true });
                }));
            }
        }

        private string _selectAcceralator;
        public string SelectAcceralator
        {
            get { return _selectAcceralator; }
            private set { SetProperty(ref _selectAcceralator, value); }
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
        /// OemPlus raises the offset by 100 and Oem1 lowers it by 100, unless exactly Shift or
        /// exactly Control is held. Shift steps are not handled in this window, and the offset has
        /// no bounds.
        /// </summary>
        public void onKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.OemPlus && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition += 100;
            else if (e.Key == Key.Oem1 && Keyboard.Modifiers != ModifierKeys.Shift && Keyboard.Modifiers != ModifierKeys.Control) ScrollPosition -= 100;
        }
    }
}
