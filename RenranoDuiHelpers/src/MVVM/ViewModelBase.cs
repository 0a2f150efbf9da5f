using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Renrano.DuiHelpers.MVVM
{
    /// <summary>
    /// Base of the view models: change notification, Set for backing fields, and the DataModel the
    /// generated view models wrap (see UIHelpAttribute.CreateVM).
    /// </summary>
    public class ViewModelBase : ObservableObject
    {
        /// <summary>
        /// The wrapped data model; generated view models override it.
        /// </summary>
        public virtual object DataModel { get; set; }

        /// <summary>
        /// Stores value in field and raises PropertyChanged when it differs; returns whether it did.
        /// </summary>
        protected bool Set<T>(ref T field, T newValue, bool broadcast = false, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
                return false;
            field = newValue;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Resets the values bound to a view; generated view models add their own members.
        /// </summary>
        public virtual void ClearValue()
        {
        }
    }
}
