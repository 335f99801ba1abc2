// Stand-in for Microsoft.Reporting.WinForms.ReportDataSource and its collection: a named data set (a list of objects).
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        internal string Name { get; }

        internal object Value { get; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }
}
