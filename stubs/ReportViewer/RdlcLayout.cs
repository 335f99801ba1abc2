// Stand-in part of Microsoft.ReportViewer: reads the plain parts of an .rdlc (title, parameters, images from a base64 parameter, Tablix columns, data set fields).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Reads only the page size, parameters, data set field mappings, a title text box, images
    /// bound to a base64 parameter and the columns of each Tablix. Every other report item is
    /// ignored and no expression is evaluated, whereas Microsoft's report processing evaluates and
    /// lays out the whole RDLC.
    /// </summary>
    internal class RdlcLayout
    {
        private static readonly Regex FieldReference = new Regex(@"Fields!(\w+)\.Value");

        private static readonly Regex Base64Parameter = new Regex(@"^=Convert\.FromBase64String\(Parameters!(\w+)\.Value\)$");

        private readonly Dictionary<string, Dictionary<string, string>> _dataFields = new Dictionary<string, Dictionary<string, string>>();

        public string Title { get; private set; }

        // Page size in points (A4 portrait unless the report says otherwise).
        public double PageWidth { get; private set; } = 595;

        public double PageHeight { get; private set; } = 842;

        public List<RdlcParameter> Parameters { get; } = new List<RdlcParameter>();

        public List<RdlcImage> Images { get; } = new List<RdlcImage>();

        public List<RdlcTablix> Tablixes { get; } = new List<RdlcTablix>();

        public static RdlcLayout Load(Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            var layout = new RdlcLayout();

            foreach (var dataSet in Descendants(root, "DataSet"))
            {
                var fields = new Dictionary<string, string>();
                foreach (var field in Descendants(dataSet, "Field"))
                {
                    string name = (string)field.Attribute("Name");
                    fields[name] = Child(field, "DataField")?.Value ?? name;
                }
                layout._dataFields[(string)dataSet.Attribute("Name") ?? ""] = fields;
            }

            foreach (var parameter in Descendants(root, "ReportParameter"))
            {
                layout.Parameters.Add(new RdlcParameter
                {
                    Name = (string)parameter.Attribute("Name"),
                    Prompt = Child(parameter, "Prompt")?.Value,
                    Hidden = string.Equals(Child(parameter, "Hidden")?.Value, "true", System.StringComparison.OrdinalIgnoreCase)
                });
            }

            var page = Descendants(root, "Page").FirstOrDefault();
            if (page != null)
            {
                layout.PageWidth = ToPoints(Child(page, "PageWidth")?.Value) ?? layout.PageWidth;
                layout.PageHeight = ToPoints(Child(page, "PageHeight")?.Value) ?? layout.PageHeight;
            }

            // The title is the first text box outside any Tablix that holds plain text (not an expression).
            layout.Title = Descendants(root, "Textbox")
                .Where(t => !t.Ancestors().Any(a => a.Name.LocalName == "Tablix"))
                .Select(TextOf)
                .FirstOrDefault(v => !string.IsNullOrWhiteSpace(v) && !v.StartsWith("="));

            // Images whose value is a parameter holding a base64 picture.
            foreach (var image in Descendants(root, "Image"))
            {
                var match = Base64Parameter.Match(Child(image, "Value")?.Value.Trim() ?? "");
                if (match.Success)
                {
                    layout.Images.Add(new RdlcImage
                    {
                        ParameterName = match.Groups[1].Value,
                        Width = ToPoints(Child(image, "Width")?.Value) ?? 108,
                        Height = ToPoints(Child(image, "Height")?.Value) ?? 108
                    });
                }
            }

            foreach (var tablix in Descendants(root, "Tablix"))
            {
                layout.Tablixes.Add(ReadTablix(tablix));
            }

            return layout;
        }

        // Field name (as the expressions write it) -> property name of the data source's objects.
        public Dictionary<string, string> DataFields(string dataSetName)
        {
            return dataSetName != null && _dataFields.TryGetValue(dataSetName, out var fields) ? fields : new Dictionary<string, string>();
        }

        private static RdlcTablix ReadTablix(XElement tablix)
        {
            var result = new RdlcTablix { DataSetName = Child(tablix, "DataSetName")?.Value };
            var body = Child(tablix, "TablixBody");
            var widths = Descendants(body, "TablixColumn").Select(c => ToPoints(Child(c, "Width")?.Value) ?? 72).ToList();

            var rows = Descendants(body, "TablixRow")
                .Select(r => Descendants(r, "TablixCell").Select(c => Descendants(c, "Textbox").FirstOrDefault()).ToList())
                .ToList();

            // The detail row is the first row that reads a field; the row above it holds the headers.
            int detail = rows.FindIndex(r => r.Any(t => t != null && FieldReference.IsMatch(TextOf(t))));
            var detailRow = detail >= 0 ? rows[detail] : new List<XElement>();
            var headerRow = detail > 0 ? rows[detail - 1] : detail < 0 && rows.Count > 0 ? rows[0] : new List<XElement>();

            int count = new[] { widths.Count, detailRow.Count, headerRow.Count }.Max();
            for (int i = 0; i < count; i++)
            {
                var cell = i < detailRow.Count ? detailRow[i] : null;
                var match = cell == null ? null : FieldReference.Match(TextOf(cell));
                result.Columns.Add(new RdlcColumn
                {
                    Header = i < headerRow.Count && headerRow[i] != null ? TextOf(headerRow[i]) : "",
                    Field = match != null && match.Success ? match.Groups[1].Value : null,
                    Format = cell == null ? null : Descendants(cell, "Format").FirstOrDefault()?.Value,
                    Width = i < widths.Count ? widths[i] : 72
                });
            }

            return result;
        }

        private static string TextOf(XElement textbox)
        {
            return string.Concat(Descendants(textbox, "Value").Select(v => v.Value)).Trim();
        }

        private static IEnumerable<XElement> Descendants(XElement element, string localName)
        {
            return element == null ? Enumerable.Empty<XElement>() : element.Descendants().Where(e => e.Name.LocalName == localName);
        }

        private static XElement Child(XElement element, string localName)
        {
            return element?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        // RDL sizes: a number followed by in, cm, mm, pt or pc.
        private static double? ToPoints(string size)
        {
            var match = Regex.Match(size ?? "", @"^\s*([0-9.]+)\s*(in|cm|mm|pt|pc)\s*$");
            if (!match.Success || !double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                return null;
            }
            switch (match.Groups[2].Value)
            {
                case "in": return value * 72;
                case "cm": return value * 72 / 2.54;
                case "mm": return value * 72 / 25.4;
                case "pc": return value * 12;
                default: return value;
            }
        }
    }

    internal class RdlcParameter
    {
        public string Name { get; set; }

        public string Prompt { get; set; }

        public bool Hidden { get; set; }
    }

    internal class RdlcImage
    {
        public string ParameterName { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    internal class RdlcTablix
    {
        public string DataSetName { get; set; }

        public List<RdlcColumn> Columns { get; } = new List<RdlcColumn>();
    }

    internal class RdlcColumn
    {
        public string Header { get; set; }

        public string Field { get; set; }

        public string Format { get; set; }

        public double Width { get; set; }
    }
}
