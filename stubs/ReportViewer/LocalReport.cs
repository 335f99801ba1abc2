// Stand-in for Microsoft.Reporting.WinForms.LocalReport: renders an .rdlc embedded in a loaded assembly to a simple PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>();

        public string ReportEmbeddedResource { get; set; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                SetParameters(parameter);
            }
        }

        /// <summary>
        /// Any name is stored without checking it against the report definition, whereas the real
        /// LocalReport throws for a parameter that the report does not define.
        /// </summary>
        public void SetParameters(ReportParameter parameter)
        {
            _parameters[parameter.Name] = parameter.Value;
        }

        /// <summary>
        /// Any format other than PDF throws here, whereas the real LocalReport also renders Excel,
        /// Word and image output.
        /// </summary>
        public byte[] Render(string format)
        {
            if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Only the PDF format is supported, not '" + format + "'.");
            }

            RdlcLayout layout;
            using (var stream = OpenDefinition())
            {
                layout = RdlcLayout.Load(stream);
            }

            var tables = new List<PdfReportWriter.Table>();
            foreach (var tablix in layout.Tablixes)
            {
                var source = DataSources.FirstOrDefault(d => d.Name == tablix.DataSetName)
                    ?? (tablix.DataSetName == null ? DataSources.FirstOrDefault() : null);
                if (source == null)
                {
                    throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + tablix.DataSetName + "'.");
                }
                tables.Add(new PdfReportWriter.Table(tablix, layout.DataFields(tablix.DataSetName), source.Value));
            }

            var parameterLines = layout.Parameters
                .Where(p => !p.Hidden)
                .Select(p => (p.Prompt ?? p.Name) + ": " + (_parameters.TryGetValue(p.Name, out var value) ? value : ""))
                .ToList();

            var images = layout.Images
                .Where(i => _parameters.TryGetValue(i.ParameterName, out var value) && !string.IsNullOrEmpty(value))
                .Select(i => new PdfReportWriter.Picture(Convert.FromBase64String(_parameters[i.ParameterName]), i.Width, i.Height))
                .ToList();

            return PdfReportWriter.Write(layout, parameterLines, images, tables);
        }

        private Stream OpenDefinition()
        {
            if (string.IsNullOrEmpty(ReportEmbeddedResource))
            {
                throw new InvalidOperationException("The report definition for the report has not been specified.");
            }

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }
                var stream = assembly.GetManifestResourceStream(ReportEmbeddedResource);
                if (stream != null)
                {
                    return stream;
                }
            }

            throw new InvalidOperationException("The report definition for report '" + ReportEmbeddedResource + "' has not been specified: no loaded assembly embeds that resource.");
        }
    }
}
