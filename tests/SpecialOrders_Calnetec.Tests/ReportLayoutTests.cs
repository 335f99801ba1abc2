/*
 * Loads each embedded report layout from the program assembly and checks it against the rows and
 * parameters its callers supply. Each layout must have one dataset with a fixed name, and every
 * field must map to a real property of the row type. Every field reference in the layout's
 * expressions must be declared, and the declared parameters must match the expected list exactly.
 * A renamed model property or parameter therefore fails here instead of at print time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class ReportLayoutTests
    {
        // Each layout the list, report and waiting-list windows print, with the row type and the
        // report parameters their callers hand to it (Utility.printPDF, ReportListViewModel).
        [Theory]
        [InlineData("rptAcceptList", typeof(OrderViewModel), "category")]
        [InlineData("rptAwaitingFinalise", typeof(OrderViewModel))]
        [InlineData("rptOverdueList", typeof(OrderViewModel), "category")]
        [InlineData("rptOrderList", typeof(OrderViewModel), "category")]
        [InlineData("rptOrderHistory", typeof(orderedItem), "DatesBetween")]
        [InlineData("rptOrderedItems", typeof(orderedItem), "DatesBetween")]
        [InlineData("rptCategoryCount", typeof(ReportCategoryData), "DatesBetween")]
        [InlineData("rptWaitingListFull", typeof(WaitingListOrderViewModel), "itemName", "txtInstructions")]
        [InlineData("rptPhoneContactList", typeof(WaitingListOrder), "itemName", "txtInstructions")]
        [InlineData("rptWaitingListContacted", typeof(WaitingListOrder), "itemName", "txtInstructions")]
        public void LayoutTakesTheRowsAndParametersItsCallersGive(string report, Type rowType, params string[] parameters)
        {
            Assembly program = typeof(Utility).Assembly;
            XDocument layout;
            // The resource name is the program namespace, "Reports", the report name and ".rdlc".
            // A missing resource gives a null stream, which the next assertion reports.
            using (var stream = program.GetManifestResourceStream("SpecialOrders_Calnetec.Reports." + report + ".rdlc"))
            {
                Assert.NotNull(stream);
                layout = XDocument.Load(stream);
            }
            string text = layout.ToString();

            // Single requires exactly one DataSet. Matching on local names keeps the test
            // independent of the layout's XML namespace.
            XElement dataSet = layout.Descendants().Single(e => e.Name.LocalName == "DataSet");
            Assert.Equal("calnetecDataset", (string)dataSet.Attribute("Name"));
            var fields = dataSet.Descendants().Where(e => e.Name.LocalName == "Field").ToList();
            // DataField holds the property the report reads from each row. GetProperty returns
            // null when the row type lacks it.
            Assert.All(fields, f => Assert.NotNull(rowType.GetProperty(f.Elements().First(e => e.Name.LocalName == "DataField").Value)));
            var fieldNames = fields.Select(f => (string)f.Attribute("Name")).ToList();
            // Scans the raw XML for "Fields!Name." references in expressions. Each must name a
            // declared field (its Name attribute, not its DataField).
            Assert.All(Regex.Matches(text, @"Fields!(\w+)\.").Cast<Match>(), m => Assert.Contains(m.Groups[1].Value, fieldNames));

            var declared = layout.Descendants().Where(e => e.Name.LocalName == "ReportParameter").Select(e => (string)e.Attribute("Name")).ToList();
            // Both lists are sorted so declaration order does not matter, but an extra or missing
            // parameter still fails.
            Assert.Equal(parameters.OrderBy(p => p), declared.OrderBy(p => p));
            Assert.All(Regex.Matches(text, @"Parameters!(\w+)\.").Cast<Match>(), m => Assert.Contains(m.Groups[1].Value, declared));
        }
    }
}
