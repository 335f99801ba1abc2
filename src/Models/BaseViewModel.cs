using System.ComponentModel;
using System.Linq;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// This is not any sort of MVVM pattern implementation, but it's just a way to get PropertyChanged functionality that avoids using magic strings.
    /// Subclass this, set backing fields, and then fire the OnPropertyChanged method with as many property names as you need to raise change notifications for.
    /// This can make sense when setting a property changes another property.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null while nothing is subscribed, which is why both overloads check it before
        /// raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires a PropertyChanged event with the specific shape of the PropertyChangedEventArgs method.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // An empty name is dropped here, even though WPF would read an empty name as "all
            // properties changed".
            if (string.IsNullOrEmpty(propertyName) || PropertyChanged == null)
            {
                return;
            }

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Overload to allow Magic Strings OR nameof(YourProperty) of properties of the subclass.
        /// </summary>
        protected void OnPropertyChanged(params string[] propertyNames)
        {
            // A call with no names raises no event at all.
            if (propertyNames == null || !propertyNames.Any() || PropertyChanged == null)
            {
                return;
            }

            // Raises one event per name, in the order given; null names are passed on, not
            // skipped.
            foreach (var property in propertyNames)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
