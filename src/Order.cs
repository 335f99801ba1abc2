/*
 * Holds one order's customer, item, staff and date details for WPF binding, plus a list wrapper
 * with a row count. The phone setter normalises input: it strips punctuation, turns +61 into a
 * leading 0, keeps the last ten characters and records any problem in phoneValidationError, which
 * the text and visibility getters then read. Date strings are parsed on demand into nullable
 * DateTime values, and several getters turn flags into Visibility for the view. Only
 * etaMaxDateConv and showAdvanced raise PropertyChanged, each for one named property; other
 * setters change state silently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;

namespace SpecialOrders_Calnetec
{
    //class for storing order details
    public class Order : IOrder, INotifyPropertyChanged
    {
        private string _phone;

        public decimal? quotedPrice = null;
        /// <summary>
        /// Backing value for amountPaid; null until first set, which the getter reports as 0.
        /// </summary>
        private decimal? _amountPaid = null;
        private bool _showAdvanced = false;

        /// <summary>
        /// With no argument, CallerMemberName supplies the calling member's name; both callers here
        /// pass nameof values instead. The null-conditional invoke does nothing when no handler is
        /// attached.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }




        public long orderID { get; set; }

        public long chemOrderID { get; set; }


        public string firstName { get; set; }

        public string lastName { get; set; }

        /// <summary>
        /// Built by plain concatenation, so a null part leaves its slot empty: firstName null and
        /// lastName "Smith" gives " Smith" with a leading space.
        /// </summary>
        public string fullName
        {
            get
            {
                return firstName + " " + lastName;
            }
        }

        public string phone
        {
            get { return _phone; }
            // phoneValidationError is reset to None first, so a flag from an earlier value does
            // not persist after a later valid assignment.
            set
            {
                phoneValidationError = PhoneValidationError.None;
                //step 0 - if null or whitespace then directly assign the value
                if (string.IsNullOrEmpty(value))
                {
                    _phone = value;
                }
                else
                {
                    //step 1 - check if successfully parse as a long first.
                    if(long.TryParse(value.Trim(), out _))
                    {
                        //step 2 - trim the phone number and convert any plus 61 into leading 0
                        string assignValue = value.Trim();

                        // long.TryParse accepts a leading sign, so "+61412345678" reaches here and
                        // becomes "0412345678"; a value that parsed as a long holds at most one
                        // '+', so Replace changes only this prefix.
                        if (assignValue.StartsWith("+61"))
                        {
                            assignValue = assignValue.Replace("+61", "0");
                        }

                        // Keeps the last ten characters: "123456789012" has length 12, diff 2, and
                        // Substring(2) gives "3456789012" with the TooLong flag.
                        if (assignValue.Length > 10)
                        {
                            //truncate to the last 10 numbers.
                            int diffInLength = assignValue.Length - 10;

                            this._phone = assignValue.Substring(diffInLength);

                            //then show a warning message that it has been trimmmed.
                            phoneValidationError = PhoneValidationError.TooLong;

                        }
                        else
                        {
                            this._phone = assignValue;
                        }


                    }
                    else
                    {
                        //step 3 - strip out all punctuation user has entered on the phone number
                        string oldValue = value; //old value is the value that may not parse as a long like user may have entered - - () . + characters
                        // Removes spaces, dots, dashes and brackets and maps "+61" to "0", so "+61
                        // (412) 345-678" becomes "0412345678".
                        string sanitised = oldValue.Replace(" ", string.Empty).Replace("+61", "0").Replace(".", string.Empty).Replace("-",string.Empty).Replace("(",string.Empty).Replace(")",string.Empty);

                        //step 4 - parse again
                        if (long.TryParse(sanitised, out _))
                        {
                            // Same ten-character rule as the first branch; a digit string of 20 or
                            // more digits overflows long, fails this parse and is flagged Invalid
                            // instead of trimmed.
                            if (sanitised.Length > 10)
                            {
                                //truncate to the last 10 numbers.
                                int diffInLength = sanitised.Length - 10;

                                this._phone = sanitised.Substring(diffInLength);

                                //then show a warning message that it has been trimmmed.
                                phoneValidationError = PhoneValidationError.TooLong;
                            }

                            else
                            {
                                //step 6 - if parsed correctly the second time, then assign value only
                                this._phone = sanitised;
                            }
                            
                        }
                        else
                        {
                            //step 5 - if not parsable then show error message.
                            this._phone = string.Empty;
                            // Unparseable input clears the stored phone to empty rather than
                            // keeping the raw text, so "abc" stores "" with Invalid.
                            phoneValidationError = PhoneValidationError.Invalid;
                        }
                    }
                }
                
                
                
            }
        }

        /// <summary>
        /// Private setter: only the phone setter changes this, and it resets to None on every
        /// assignment.
        /// </summary>
        public PhoneValidationError phoneValidationError { get; private set; }
        public string phoneValidationErrorText 
        { 
            get
            {
                // Any enum value other than the three handled falls to the generic default
                // message.
                switch (phoneValidationError)
                {
                    case PhoneValidationError.None:
                        return null;
                    case PhoneValidationError.Invalid:
                        return "Phone number is not a recognized format.Please input a valid phone number.";
                    case PhoneValidationError.TooLong:
                        return "Phone number was too long and trimmed. Please review.";
                    default:
                        return "Phone number was invalid.";
                }
            }
        }
        public bool HasValidationError { get { return phoneValidationError != PhoneValidationError.None; } }
        /// <summary>
        /// Visible whenever phoneValidationError is anything but None.
        /// </summary>
        public Visibility ValidationErrorVisiblity
        {
            get
            {
                if (HasValidationError) return Visibility.Visible;
                else return Visibility.Collapsed;
            }
        }
        public string email { get; set; }

        public int prefContact { get; set; }





        public string itemName { get; set; }

        public int itemQuantity { get; set; }

        public string plu { get; set; }
        public string modelNumber { get; set; }
        public string colour { get; set; }

        public string itemDetails { get; set; }

        public string itemSize { get; set; }

        public string supplier { get; set; }

        public string supplierRef { get; set; }

        public string orderComments { get; set; }



        /// <summary>
        /// The getter turns a never-set value into 0. The setter only ever raises isDepositPaid: a
        /// positive amount sets it true, while 0 or a negative amount leaves it as it was, so
        /// clearing the payment does not clear the flag.
        /// </summary>
        public decimal amountPaid 
        { 
            get
            {
                return _amountPaid.GetValueOrDefault();
            }
            set
            {
                _amountPaid = value;
                if(value > 0)
                {
                    isDepositPaid = true;
                }   
            }
        }

        public bool isDepositPaid { get; set; }

        public string receiptNumber { get; set; }





        //record the different staff connected to the order history
        public string requestedByName { get; set; }
        public string orderedByName { get; set; }
        public string receivedByName { get; set; }
        public string finalisedByName { get; set; }
        public string overdueByName { get; set; }
        public string deletedByName { get; set; }
        public string editedByName { get; set; }








        /// <summary>
        /// Numeric counterparts of the name strings above; nothing in this class keeps an ID and
        /// its name in step.
        /// </summary>
        public int requestedBy { get; set; }

        public int orderedBy { get; set; }

        public int receivedBy { get; set; }
        public int finalisedBy { get; set; }
        public int overdueBy { get; set; }

        public int deletedBy { get; set; }
        public int editedBy { get; set; }



        /// <summary>
        /// Despite returning Visibility, this is driven only by deletedBy: 0 gives Collapsed, and
        /// any other value, negatives included, gives Visible; deletedDate is not consulted.
        /// </summary>
        public Visibility isDeleted
        {
            get
            {
                if(deletedBy == 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }

            
        }

        /// <summary>
        /// Dates are kept as strings; the Conv getters below parse them each time they are read.
        /// </summary>
        public string requestedDate { get; set; }

        public string requestedTime { get; set; }

        public string orderedDate { get; set; }

        public string receivedDate { get; set; }

        public string finalisedDate { get; set; }

        public string deletedDate { get; set; }

        public string editedDate { get; set; }

        public string overdueDate { get; set; }

        public DateTime? requestedDateConv
        {
            get
            {
                DateTime dt;

                // TryParse uses the current culture, and null, empty or unrecognised text yields
                // null rather than an exception; the same pattern repeats in the other Conv
                // getters.
                if (DateTime.TryParse(requestedDate,out dt))
                {
                    return dt;
                }
                else
                {
                    return null;
                }
                
            }

        }

        public DateTime? orderedDateConv
        {
            get
            {
                DateTime dt;

                if (DateTime.TryParse(orderedDate, out dt))
                {
                    return dt;
                }
                else
                {
                    return null;
                }

            }

        }

        public DateTime? receivedDateConv
        {
            get
            {
                DateTime dt;

                if (DateTime.TryParse(receivedDate, out dt))
                {
                    return dt;
                }
                else
                {
                    return null;
                }

            }

        }

        public DateTime? finalisedDateConv
        {
            get
            {
                DateTime dt;

                if (DateTime.TryParse(finalisedDate, out dt))
                {
                    return dt;
                }
                else
                {
                    return null;
                }

            }

        }

        public DateTime? deletedDateConv
        {
            get
            {
                DateTime dt;

                if (DateTime.TryParse(deletedDate, out dt))
                {
                    return dt;
                }
                else
                {
                    return null;
                }

            }

        }

        /// <summary>
        /// Plain stored flag; nothing in this class computes it from overdueDate or the ETA dates.
        /// </summary>
        public bool isOverDue { get; set; }

        public string updated { get; set; }

        public string etaMinDate { get; set; }

        public string etaMaxDate { get; set; }

        public bool isBackorder { get; set; }

        /// <summary>
        /// Returns "YES" for a backorder and an empty string, not null, otherwise.
        /// </summary>
        public string backorderText
        {
            get
            {
                if (isBackorder)
                {
                    return "YES";
                }

                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Hides the ETA for backorders: null whenever isBackorder is true, else the parsed
        /// etaMaxDate.
        /// </summary>
        public DateTime? etaMaxDateConvBackOrder
        {
            get
            {
                if (isBackorder)
                {
                    return null;
                }
                else
                {
                    return etaMaxDateConv;
                }
            }
        }

        public DateTime? etaMaxDateConv
        {
            get
            {
                DateTime dt;

                if (DateTime.TryParse(etaMaxDate, out dt))
                {
                    return dt;
                }
                else
                {
                    return null;
                }

            }
            // Writes the value back to etaMaxDate through the ToMySQLString extension, or null
            // when cleared, then notifies for etaMaxDateConv only; etaMaxDateConvBackOrder and
            // etaMaxDate raise no change event.
            set
            {
                if (value.HasValue)
                {
                    etaMaxDate = value.Value.ToMySQLString();
                }
                else
                {
                    etaMaxDate = null;
                }

                OnPropertyChanged(nameof(etaMaxDateConv));
            }
        }

        public int etaCode { get; set; }


        public int? locationID { get; set; } //new field - this is the location on the size of the pharamcy that the order is located.

        public string locationName { get; set; } //new field - this is the location on the size of the pharamcy that the order is located.

        public string locationOther { get; set; } //new field - this is the location on the size of the pharamcy that the order is located.

        public bool reorder { get; set; }

        public bool isNDIS { get; set; }
        public bool isNDISPaid { get; set; }
        public string NDISDate { get; set; }
        public int NDISBy { get; set; }

        public bool onHold { get; set; }


        public int? categoryID { get; set; }


        public string categoryName { get; set; }


        public bool isSpeedScan { get; set; }//new field to differentiate whether items were imported from speed scan.

        public bool showAdvanced
        {
            get { return _showAdvanced; }
            // Notifies for showAdvancedVis, the property the view reads, but not for showAdvanced
            // itself.
            set
            {
                _showAdvanced = value;
                OnPropertyChanged(nameof(showAdvancedVis));
            }
        }
        public Visibility showAdvancedVis
        {
            get
            {
                if (showAdvanced)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        //To be used to determine if a order can be batched or not.
        public bool isSelected { get; set; }

        /// <summary>
        /// Raised only through OnPropertyChanged, which two setters call.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Wraps orders with a Result flag and a separate rowCount; nothing here ties rowCount to
    /// orders.Count.
    /// </summary>
    public class OrderLists
    {
        public bool Result { get; set; }
        public int rowCount { get; set; }
        public List<Order> orders { get; set; }
    }
}
