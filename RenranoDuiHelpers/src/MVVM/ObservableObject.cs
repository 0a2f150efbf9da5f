using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Renrano.DuiHelpers.MVVM
{
    /// <summary>
    /// An object that tells of its property changes (the base of ViewModelBase; UC_SafetyParamMain
    /// subscribes to a view model through it).
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
