/*
 * Checks two enum mappings. Every OrderListFilter value needs a heading of its own that differs
 * from its member name, and each report type must map to its matching report API call.
 */
using System;
using System.Linq;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class ListRulesTests
    {
        [Fact]
        public void EveryOrderListFilterPrintsItsOwnHeading()
        {
            var filters = Enum.GetValues(typeof(OrderListFilter)).Cast<OrderListFilter>().ToList();
            var headings = filters.Select(f => f.ToSentence()).ToList();

            // A heading equal to ToString would mean the value fell through to a default, so each
            // filter needs explicit wording. The next assertion rejects two filters that share one
            // heading.
            Assert.All(filters, f => Assert.NotEqual(f.ToString(), f.ToSentence()));
            Assert.Equal(headings.Count, headings.Distinct().Count());
        }

        [Fact]
        public void EachReportTypePostsToItsOwnEndpoint()
        {
            Assert.Equal(APICalls.Reports.OrderHistory, ReportType.rptOrderHistory.ToEndpoint());
            Assert.Equal(APICalls.Reports.OrderedItems, ReportType.rptOrderedItems.ToEndpoint());
            Assert.Equal(APICalls.Reports.CategoryCount, ReportType.rptCategoryCount.ToEndpoint());
        }
    }
}
