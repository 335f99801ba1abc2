/*
 * Holds app-wide data in public static fields, so every reader sees whatever was last assigned.
 * The active-only properties build a new filtered list on each read. Categories and locations are
 * filtered on active, and suppliers on isActive. Reading one before its source list is assigned
 * throws, because Where does not accept a null source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SpecialOrders_Calnetec.Models.SystemSettingsModels;

namespace SpecialOrders_Calnetec.Models
{
    public class CalnetecMasterSettings
    {
        public static ChemistProfile chemistProfile;
        public static List<CustomSMS> PharmacyCustomSMS;
        public static List<Category> categories;
        public static List<Location> locations;
        public static List<Supplier> suppliers;
        public static List<ContactPrefs> contactPrefs;
        public static List<WaitingList> orderLists;
        public static List<Staff> staffData;
        public static SMSProviderDetails smsProviderDetails;
        /// <summary>
        /// This is the only field given a value here; the others stay null until something assigns
        /// them.
        /// </summary>
        public static dispenseDetails dispenseConnectionInfo = new dispenseDetails();
        public static GlobalWarningInfo globalWarningInfo;

        public static List<Category> ActiveCategories
        {
            get
            {
                return categories.Where(x => x.active.Equals(true)).ToList();
            }
        }

        public static List<Location> activeLocations
        {
            get
            {
                return locations.Where(x => x.active.Equals(true)).ToList();
            }
        }

        public static List<Supplier> activeSuppliers
        {
            get
            {
                return suppliers.Where(sup => sup.isActive.Equals(true)).ToList();
            }
        }
    }
}
