/*
 * Backs a yes/no message window whose text is fixed by the constructor. Each command sets only its
 * own flag to true, and nothing resets it. The answer is therefore read from which of
 * WindowCloseWithYesFlg and WindowCloseWithNoFlg has changed.
 */
using StockFiler;

namespace StockFiler_MVVM.ViewModels
{
    class MessageWindow2ViewModel : NotificationObject
    {
        public MessageWindow2ViewModel(string m) { Message = m; }

        private string _message;
        public string Message
        {
            get { return _message; }
            private set { SetProperty(ref _message, value); }
        }

        /// <summary>
        /// The two flags are independent. If both commands run, both stay true, and this class does
        /// not choose between them.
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
    }
}
