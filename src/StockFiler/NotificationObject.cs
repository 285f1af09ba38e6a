using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace StockFiler
{
    /// <summary>
    /// Base of the view models and of the model objects the views watch; SetProperty stores a new
    /// value and raises PropertyChanged for the calling property.
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
