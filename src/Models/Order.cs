/*
 * Represents one order row, with a name, id and timestamp for each step the order passes through.
 * Each nullable date has a matching string property that formats it with ToMySQLString. Setting
 * phone resets phoneValidationError, then cleans the input. HasValidationError and
 * phoneValidationErrorText describe only the last assignment, so read them after setting phone.
 * Setting another property has no effect on them.
 */
using System;
using System.Linq;
using System.Windows;

namespace SpecialOrders_Calnetec.Models
{
    public class Order
    {
        // This is an ORDER row from SQL

        // From Items
        public int orderID { get; set; }
        public int chemOrderID { get; set; }
        public OrderStatus orderStatus { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public int prefContact { get; set; }
        public string itemName { get; set; }
        public int itemQuantity { get; set; }
        public string plu { get; set; }
        public string modelNumber { get; set; }
        public string colour { get; set; }
        public string itemDetails { get; set; }
        public string itemSize { get; set; }

        // From Supplier
        public string supplier { get; set; }
        public string supplierRef { get; set; }

        // From Notes
        public string orderComments { get; set; }

        // From Payments
        public decimal amountPaid { get; set; }
        /// <summary>
        /// Stored on its own and not worked out from amountPaid here.
        /// </summary>
        public bool isFullyPaid { get; set; }
        public string receiptNumber { get; set; }

        // Order Dates
        public string requestedByName { get; set; }
        public int? requestedBy { get; set; }
        public DateTime? requestedDate { get; set; }
        /// <summary>
        /// Null when requestedDate is null, otherwise its ToMySQLString text. Every other date
        /// string property in this class follows the same pattern.
        /// </summary>
        public string requestedDateString { get => requestedDate?.ToMySQLString() ?? null; }
        public string orderedByName { get; set; }
        public int? orderedBy { get; set; }
        public DateTime? orderedDate { get; set; }
        public string orderedDateString { get => orderedDate?.ToMySQLString() ?? null; }
        public string receivedByName { get; set; }
        public int? receivedBy { get; set; }
        public DateTime? receivedDate { get; set; }
        public string receivedDateString { get => receivedDate?.ToMySQLString() ?? null; }
        public string finalisedByName { get; set; }
        public int? finalisedBy { get; set; }
        public DateTime? finalisedDate { get; set; }
        public string finalisedDateString { get => finalisedDate?.ToMySQLString() ?? null; }
        public string deletedByName { get; set; }
        public int? deletedBy { get; set; }
        public DateTime? deletedDate { get; set; }
        public string deletedDateString { get => deletedDate?.ToMySQLString() ?? null; }
        public string editedByName { get; set; }
        public int? editedBy { get; set; }
        public DateTime? editedDate { get; set; }
        public string editedDateString { get => editedDate?.ToMySQLString() ?? null; }

        public string overdueByName { get; set; }
        public int? overdueBy { get; set; }
        public DateTime? overdueDate { get; set; }
        public string overdueDateString { get => overdueDate?.ToMySQLString() ?? null; }

        public string paidByName { get; set; }
        public int? paidBy { get; set; }
        public DateTime? paidDate { get; set; }
        public string paidDateString { get => paidDate?.ToMySQLString() ?? null; }

        public DateTime? etaMaxDate { get; set; }
        public string etaMaxDateString { get => etaMaxDate?.ToMySQLString(); }
        public bool isBackorder { get; set; }

        /// <summary>
        /// Nullable, so an order can have no location. locationName is stored separately and is not
        /// looked up from this id.
        /// </summary>
        public int? locationID { get; set; }
        public string locationName { get; set; }

        public bool reorder { get; set; }

        public bool payBeforeNotify { get; set; }
        public bool isPost { get; set; }

        public int categoryID { get; set; }
        public string categoryName { get; set; }
        public string scriptNumber { get; set; }
        public bool isSpeedScan { get; set; }

        public int? scheduleID { get; set; }
        public int? originalChemOrderID { get; set; }
        public string CollectNotes { get; set; }

        private string _phone;
        /// <summary>
        /// Reading gives back the cleaned value only. The original input is not kept, so a trimmed
        /// or rejected number cannot be recovered from this object.
        /// </summary>
        public string phone
        {
            get
            {
                return _phone;
            }
            // phoneValidationError is cleared first, so a later valid number drops the earlier
            // error.
            set
            {
                // This order.phone setter validates and basically cleans the number.
                phoneValidationError = PhoneValidationError.None;

                // Is null or empty? Set value to null or empty. 
                if (string.IsNullOrEmpty(value))
                {
                    // Null or empty input is stored exactly as given and leaves no validation
                    // error.
                    _phone = value;
                    return;
                }

                // Already a number? Normalise the country code and the length.
                if (long.TryParse(value.Trim(), out _))
                {
                    string first_number = value.Trim();

                    // If the first number is +61, change it to 0.
                    if (first_number.StartsWith("+61"))
                    {
                        // Example: "+61412345678" becomes "0412345678", which is 10 characters, so
                        // it is kept with no error.
                        first_number = first_number.Replace("+61", "0");
                    }

                    // Numbers longer than 10 characters keep their last 10 and are flagged as trimmed.
                    if (first_number.Length > 10)
                    {
                        // Example: "61412345678" has 11 characters and becomes "1412345678". The
                        // leading digits are dropped, not the trailing ones.
                        _phone = first_number.Substring(first_number.Length - 10);
                        phoneValidationError = PhoneValidationError.TooLong;
                        return;
                    }

                    _phone = first_number;
                }
                else
                {
                    // It is presumably a phone number that was pasted to a text field and has many unwanted characters.
                    // Strip the characters that are typically typed by hand.
                    string processed_phone_value = value.Replace(" ", string.Empty).Replace("+61", "0").Replace(".", string.Empty).Replace("-", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty);

                    if (!long.TryParse(processed_phone_value, out _))
                    {
                        // Anything still not numeric, such as letters, clears the phone to empty
                        // and flags Invalid.
                        _phone = string.Empty;
                        phoneValidationError = PhoneValidationError.Invalid;
                        return;
                    }

                    // Keeps the last 10 digits, the same rule as in the numeric branch.
                    if (processed_phone_value.Length > 10)
                    {
                        _phone = processed_phone_value.Substring(processed_phone_value.Length - 10);
                        phoneValidationError = PhoneValidationError.TooLong;
                        return;
                    }

                    _phone = processed_phone_value;
                }
            }
        }
        /// <summary>
        /// Only the phone setter changes this, and each assignment resets it first.
        /// </summary>
        public PhoneValidationError phoneValidationError { get; private set; }
        public string phoneValidationErrorText
        {
            get
            {
                switch (phoneValidationError)
                {
                    case PhoneValidationError.None: return null;
                    case PhoneValidationError.Invalid: return "Phone number is not a recognized format.Please input a valid phone number.";
                    case PhoneValidationError.TooLong: return "Phone number was too long and trimmed. Please review.";
                    // Reached only for a PhoneValidationError value not listed above.
                    default: return "Phone number was invalid.";
                }
            }
        }

        /// <summary>
        /// True for TooLong as well as Invalid, even though a TooLong number still holds 10 digits.
        /// </summary>
        public bool HasValidationError
        {
            get
            {
                return phoneValidationError != PhoneValidationError.None;
            }
        }
    }
}
