/*
 * Gives view models change notification: SetProperty stores a value and raises PropertyChanged
 * under the calling property's name, and IsBusy uses it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenraVel.ViewModels
{
    // What every view model shares: change notification and the busy flag the screens bind to.
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values, nulls included, return false and raise no event, so writing a
            // property's current value causes no UI update.
            if (Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
