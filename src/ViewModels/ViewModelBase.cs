/*
 * Raises INotifyPropertyChanged events by name. Subclasses either call RaisePropertyChanged
 * directly or let SetProperty compare, store and notify in one step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SpecialOrders_Calnetec.ViewModels
{
    // Implement INotifyPropertyChanged so we have PropertyChanged etc. for DataBinding
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        // Implement the event required by INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name. Values equal under the type's
        /// default comparer are not stored and raise nothing.
        /// </summary>
        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(storage, value))
            {
                storage = value;
                RaisePropertyChanged(propertyName);
            }
        }
    }
}
