/*
 * Wraps one location row for binding: its ID, name, order and active flag. Each setter stores the
 * value and raises a change notification only when the value differs, so reassigning the same
 * value stays silent. LocationListViewModel fills these rows through a mapping from the API model
 * and filters them on active.
 */
namespace SpecialOrders_Calnetec.ViewModels
{
    public class LocationViewModel : ViewModelBase
    {

        private int _locationID { get; set; }
        public int locationID
        {
            get
            {
                return _locationID;
            }
            set
            {
                if (_locationID != value)
                {
                    _locationID = value;
                    RaisePropertyChanged(nameof(locationID));
                }
            }
        }

        private string _locationName { get; set; }
        public string locationName
        {
            get
            {
                return _locationName;
            }
            set
            {
                // String comparison here is by value, so assigning an equal name again raises
                // nothing.
                if (_locationName != value)
                {
                    _locationName = value;
                    RaisePropertyChanged(nameof(locationName));
                }
            }
        }

        private int _locationOrder { get; set; }
        public int locationOrder
        {
            get
            {
                return _locationOrder;
            }
            set
            {
                if (_locationOrder != value)
                {
                    _locationOrder = value;
                    RaisePropertyChanged(nameof(locationOrder));
                }
            }
        }

        private bool _active { get; set; }
        public bool active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged(nameof(active));
                }
            }
        }
    }
}
