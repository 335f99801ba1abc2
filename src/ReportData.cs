/*
 * Plain data shapes for report results. ReportData wraps a list of orderedItem rows, and
 * ReportCategoryData pairs a count with a category name. orderedItem adds two read-only views: a
 * parsed ETA date and the status as text.
 */
using System;
using System.Collections.Generic;
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec
{
    public class ReportData
    {
        public List<orderedItem> orderedItems { get; set; }
    }

    public class orderedItem 
    {
        public int countOrders { get; set; }
        public int totalQty { get; set; }
        public string itemName { get; set; }
        public decimal monthlyQty { get; set; }
        public OrderStatus orderStatus;

        public string firstName { get; set; }
        public string lastName { get; set; }
        public string chemOrderID { get; set; }

        public int? requestedBy { get; set; }
        public int? orderedBy { get; set; }
        public int? receivedBy { get; set; }
        public int? finalisedBy { get; set; }
        public int? overdueBy { get; set; }
        public int? deletedBy { get; set; }

        public string etaMaxDate { get; set; }
        /// <summary>
        /// Parses etaMaxDate with TryParse, using the current culture, on every read. Null, empty
        /// or unparseable text gives null rather than an exception.
        /// </summary>
        public DateTime? etaMaxDateConv
        {
            get
            {
                if (DateTime.TryParse(etaMaxDate, out DateTime dateConv))
                {
                    return dateConv;
                }

                return null;
            }
        }

        /// <summary>
        /// orderStatus is a field, not a property; status exposes its text form as a property.
        /// </summary>
        public string status { get { return orderStatus.ToString(); } }        
    }

    public class ReportCategoryData
    {
        public int count { get; set; }
        public string categoryName { get; set; }
    }
}
