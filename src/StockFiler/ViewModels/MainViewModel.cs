using System;

namespace StockFiler.ViewModels
{
    public class MainViewModel : NotificationObject
    {
        public MainViewModel() { }
        public MainViewModel(string folder) { }
        public void OnClose(object sender, EventArgs e) { }
    }
}
