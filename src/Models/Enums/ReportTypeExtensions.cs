/*
 * Maps report types to API endpoint strings through a fixed dictionary, as an extension method on
 * ReportType.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models.Enums
{
    public static class ReportTypeExtensions
    {
        static readonly Dictionary<ReportType, string> ReportTypeToEndpoint =
            new Dictionary<ReportType, string>
            {
                { ReportType.rptOrderHistory, APICalls.Reports.OrderHistory },
                { ReportType.rptOrderedItems, APICalls.Reports.OrderedItems },
                { ReportType.rptCategoryCount, APICalls.Reports.CategoryCount }
            };

        public static string ToEndpoint(this ReportType reportValue)
        {
            if (ReportTypeToEndpoint.TryGetValue(reportValue, out var url))
                return url;

            // A type missing from the map falls back to its enum name, so a new report type
            // without an entry yields a path equal to that name.
            return reportValue.ToString();
        }
    }
}
