/*
 * Backs a one-button message window. The text is set once by the constructor. The WindowClose
 * command raises WindowCloseFlg, which nothing here clears, so closing is left to whatever binds
 * that flag.
 */
using StockFiler;

namespace StockFiler_MVVM.ViewModels
{
    class MessageWindow1ViewModel : NotificationObject
    {
        public MessageWindow1ViewModel(string m) { Message = m; }

        private string _message;
        public string Message
        {
            get { return _message; }
            private set { SetProperty(ref _message, value); }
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
    }
}
