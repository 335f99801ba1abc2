// Stand-in part of Microsoft.ReportViewer: writes the report (title, parameters, images, tables) as a paginated PDF in standard Helvetica.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Microsoft.Reporting.WinForms
{
    internal static class PdfReportWriter
    {
        private const double Margin = 36;
        private const double FooterSpace = 24;
        private const double Padding = 3;
        private const double TitleSize = 16;
        private const double ParameterSize = 10;
        private const double CellSize = 9;

        private static readonly Encoding WinAnsi = Encoding.GetEncoding(1252);

        // Standard Helvetica and Helvetica-Bold widths (1/1000 em) of the characters 32..126.
        private static readonly int[] RegularWidths =
        {
            278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
            556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
            1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
            667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
            333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
            556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
        };

        private static readonly int[] BoldWidths =
        {
            278, 333, 474, 556, 556, 889, 722, 238, 333, 333, 389, 584, 278, 333, 278, 278,
            556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 333, 333, 584, 584, 584, 611,
            975, 722, 722, 722, 722, 667, 611, 778, 722, 278, 556, 722, 611, 833, 722, 778,
            667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 333, 278, 333, 584, 556,
            333, 556, 611, 556, 611, 556, 333, 611, 611, 278, 278, 556, 278, 889, 611, 611,
            611, 611, 389, 556, 333, 611, 556, 778, 556, 556, 500, 389, 280, 389, 584
        };

        internal class Table
        {
            public Table(RdlcTablix tablix, Dictionary<string, string> dataFields, object data)
            {
                Columns = tablix.Columns;
                foreach (var item in data as IEnumerable ?? new object[0])
                {
                    Rows.Add(Columns.Select(c => CellText(item, c, dataFields)).ToArray());
                }
            }

            public List<RdlcColumn> Columns { get; }

            public List<string[]> Rows { get; } = new List<string[]>();

            private static string CellText(object item, RdlcColumn column, Dictionary<string, string> dataFields)
            {
                if (item == null || column.Field == null)
                {
                    return "";
                }
                string propertyName = dataFields.TryGetValue(column.Field, out var dataField) ? dataField : column.Field;
                var property = item.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                var value = property?.GetIndexParameters().Length == 0 ? property.GetValue(item) : null;
                if (value is IFormattable formattable && !string.IsNullOrEmpty(column.Format))
                {
                    return formattable.ToString(column.Format, CultureInfo.CurrentCulture);
                }
                return Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            }
        }

        // A PNG picture and the size (in points) the layout gives it.
        internal class Picture
        {
            public Picture(byte[] png, double width, double height)
            {
                Png = png;
                Width = width;
                Height = height;
            }

            public byte[] Png { get; }

            public double Width { get; }

            public double Height { get; }
        }

        /// <summary>
        /// All text is set in standard Helvetica and Helvetica-Bold at fixed sizes, and the
        /// sections come in a fixed order (title, parameter lines, pictures, tables), whereas the
        /// real renderer places each report item with the fonts, sizes and positions its layout
        /// gives.
        /// </summary>
        public static byte[] Write(RdlcLayout layout, List<string> parameterLines, List<Picture> pictures, List<Table> tables)
        {
            var pages = new PageMaker(layout.PageWidth, layout.PageHeight);

            if (!string.IsNullOrEmpty(layout.Title))
            {
                foreach (var line in Wrap(layout.Title, TitleSize, true, pages.Width))
                {
                    pages.Text(line, Margin, TitleSize, true, TitleSize * 1.3);
                }
                pages.Space(6);
            }

            foreach (var parameter in parameterLines)
            {
                foreach (var line in Wrap(parameter, ParameterSize, false, pages.Width))
                {
                    pages.Text(line, Margin, ParameterSize, false, ParameterSize * 1.3);
                }
            }
            if (parameterLines.Count > 0)
            {
                pages.Space(8);
            }

            foreach (var picture in pictures)
            {
                pages.Image(picture);
                pages.Space(8);
            }

            foreach (var table in tables)
            {
                WriteTable(pages, table);
                pages.Space(12);
            }

            return pages.ToPdf();
        }

        private static void WriteTable(PageMaker pages, Table table)
        {
            if (table.Columns.Count == 0)
            {
                return;
            }

            // The layout's column widths, scaled to the width of the page.
            double total = table.Columns.Sum(c => c.Width);
            // A tablix wider or narrower than the page is stretched or shrunk to fill the space
            // between the margins exactly, whereas the real PDF renderer keeps the layout's widths
            // and carries a table that is too wide onto further pages.
            var widths = table.Columns.Select(c => c.Width * pages.Width / total).ToArray();
            var header = table.Columns.Select(c => c.Header).ToArray();
            bool hasHeader = header.Any(h => !string.IsNullOrEmpty(h));

            if (hasHeader)
            {
                WriteRow(pages, header, widths, true, null);
            }
            foreach (var row in table.Rows)
            {
                WriteRow(pages, row, widths, false, hasHeader ? header : null);
            }
        }

        private static void WriteRow(PageMaker pages, string[] cells, double[] widths, bool bold, string[] repeatHeader)
        {
            double lineHeight = CellSize * 1.2;
            var lines = cells.Select((c, i) => Wrap(c, CellSize, bold, widths[i] - 2 * Padding)).ToList();
            int maxLines = (int)((pages.Usable - 2 * Padding) / lineHeight);
            int count = Math.Min(Math.Max(1, lines.Max(l => l.Count)), maxLines);
            double height = count * lineHeight + 2 * Padding;

            if (!pages.Fits(height))
            {
                pages.NewPage();
                if (repeatHeader != null)
                {
                    WriteRow(pages, repeatHeader, widths, true, null);
                }
            }

            double top = pages.Y;
            double rowWidth = widths.Sum();
            // The header row always gets this light gray fill and a darker rule below it, whatever
            // colors and borders the layout sets, which the real renderer would draw instead.
            if (bold)
            {
                pages.Raw($"0.9 g {N(Margin)} {N(top - height)} {N(rowWidth)} {N(height)} re f 0 g");
            }
            double x = Margin;
            for (int i = 0; i < cells.Length; i++)
            {
                for (int l = 0; l < Math.Min(count, lines[i].Count); l++)
                {
                    double baseline = top - Padding - CellSize * 0.85 - l * lineHeight;
                    pages.TextAt(lines[i][l], x + Padding, baseline, CellSize, bold);
                }
                x += widths[i];
            }
            pages.Raw(bold
                ? $"0.6 w {N(Margin)} {N(top - height)} m {N(Margin + rowWidth)} {N(top - height)} l S"
                : $"0.8 G 0.3 w {N(Margin)} {N(top - height)} m {N(Margin + rowWidth)} {N(top - height)} l S 0 G");
            pages.Space(height);
        }

        private static List<string> Wrap(string text, double size, bool bold, double width)
        {
            var result = new List<string>();
            foreach (var paragraph in (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Replace('\t', ' ').Split('\n'))
            {
                string line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (Measure(candidate, size, bold) <= width)
                    {
                        line = candidate;
                        continue;
                    }
                    if (line.Length > 0)
                    {
                        result.Add(line);
                    }
                    line = word;
                    // A word wider than the column is broken where it overflows.
                    while (line.Length > 1 && Measure(line, size, bold) > width)
                    {
                        int fit = 1;
                        while (fit < line.Length && Measure(line.Substring(0, fit + 1), size, bold) <= width)
                        {
                            fit++;
                        }
                        result.Add(line.Substring(0, fit));
                        line = line.Substring(fit);
                    }
                }
                result.Add(line);
            }
            return result;
        }

        private static double Measure(string text, double size, bool bold)
        {
            var table = bold ? BoldWidths : RegularWidths;
            double units = 0;
            foreach (char c in text)
            {
                units += c >= 32 && c <= 126 ? table[c - 32] : 556;
            }
            return units * size / 1000;
        }

        private static string N(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        // An image XObject: the picture's pixels as 8-bit RGB, zlib-compressed (FlateDecode).
        private static byte[] ImageObject(byte[] png)
        {
            using (var stream = new MemoryStream(png))
            using (var bitmap = new Bitmap(stream))
            {
                var pixels = new byte[bitmap.Width * bitmap.Height * 3];
                int i = 0;
                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        var color = bitmap.GetPixel(x, y);
                        pixels[i++] = color.R;
                        pixels[i++] = color.G;
                        pixels[i++] = color.B;
                    }
                }
                byte[] data = Zlib(pixels);
                return PageMaker.Concat(
                    WinAnsi.GetBytes("<< /Type /XObject /Subtype /Image /Width " + bitmap.Width + " /Height " + bitmap.Height
                        + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode /Length " + data.Length + " >>\nstream\n"),
                    data,
                    WinAnsi.GetBytes("\nendstream"));
            }
        }

        // zlib format: a two-byte header, the deflated data, then the Adler-32 checksum of the data.
        private static byte[] Zlib(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    deflate.Write(data, 0, data.Length);
                }
                uint a = 1, b = 0;
                foreach (byte d in data)
                {
                    a = (a + d) % 65521;
                    b = (b + a) % 65521;
                }
                uint adler = (b << 16) | a;
                output.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
                return output.ToArray();
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        private class PageMaker
        {
            private readonly double _pageWidth;
            private readonly double _pageHeight;
            private readonly List<StringBuilder> _pages = new List<StringBuilder>();
            private readonly List<byte[]> _images = new List<byte[]>();

            public PageMaker(double pageWidth, double pageHeight)
            {
                _pageWidth = pageWidth;
                _pageHeight = pageHeight;
                NewPage();
            }

            public double Width => _pageWidth - 2 * Margin;

            public double Usable => _pageHeight - 2 * Margin - FooterSpace;

            public double Y { get; private set; }

            private double Bottom => Margin + FooterSpace;

            public bool Fits(double height) => Y - height >= Bottom;

            public void NewPage()
            {
                _pages.Add(new StringBuilder());
                Y = _pageHeight - Margin;
            }

            public void Space(double height)
            {
                Y -= height;
            }

            public void Text(string text, double x, double size, bool bold, double lineHeight)
            {
                if (!Fits(lineHeight))
                {
                    NewPage();
                }
                TextAt(text, x, Y - size, size, bold);
                Y -= lineHeight;
            }

            public void TextAt(string text, double x, double y, double size, bool bold)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    Raw($"BT /{(bold ? "F2" : "F1")} {N(size)} Tf {N(x)} {N(y)} Td ({Escape(text)}) Tj ET");
                }
            }

            // Draws the picture at the left margin, its top at the current position.
            public void Image(Picture picture)
            {
                if (!Fits(picture.Height))
                {
                    NewPage();
                }
                _images.Add(ImageObject(picture.Png));
                Raw($"q {N(picture.Width)} 0 0 {N(picture.Height)} {N(Margin)} {N(Y - picture.Height)} cm /Im{_images.Count} Do Q");
                Y -= picture.Height;
            }

            public void Raw(string operators)
            {
                _pages[_pages.Count - 1].Append(operators).Append('\n');
            }

            public byte[] ToPdf()
            {
                // Every page gets a centered "Page n of m" footer even when the report has no page
                // footer, whereas the real renderer prints page numbers only where the report's
                // own footer asks for them.
                int pageCount = _pages.Count;
                for (int i = 0; i < pageCount; i++)
                {
                    string footer = $"Page {i + 1} of {pageCount}";
                    double x = (_pageWidth - Measure(footer, 8, false)) / 2;
                    _pages[i].Append($"BT /F1 8 Tf {N(x)} {N(Margin)} Td ({footer}) Tj ET\n");
                }

                var objects = new List<byte[]>
                {
                    WinAnsi.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"),
                    WinAnsi.GetBytes("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pageCount).Select(i => (5 + 2 * i) + " 0 R")) + "] /Count " + pageCount + " >>"),
                    WinAnsi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"),
                    WinAnsi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>")
                };
                // The images follow the pages and their contents; every page may use any of them.
                string xObjects = _images.Count == 0 ? ""
                    : " /XObject << " + string.Join(" ", _images.Select((_, k) => "/Im" + (k + 1) + " " + (5 + 2 * pageCount + k) + " 0 R")) + " >>";
                for (int i = 0; i < pageCount; i++)
                {
                    objects.Add(WinAnsi.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + N(_pageWidth) + " " + N(_pageHeight) + "] /Resources << /Font << /F1 3 0 R /F2 4 0 R >>" + xObjects + " >> /Contents " + (6 + 2 * i) + " 0 R >>"));
                    // Page content goes out in code page 1252 with unembedded standard fonts, so a
                    // character outside that code page cannot appear as itself, whereas the real
                    // renderer embeds the fonts it needs.
                    byte[] content = WinAnsi.GetBytes(_pages[i].ToString());
                    objects.Add(Concat(WinAnsi.GetBytes("<< /Length " + content.Length + " >>\nstream\n"), content, WinAnsi.GetBytes("\nendstream")));
                }
                objects.AddRange(_images);

                using (var output = new MemoryStream())
                {
                    void Put(string s)
                    {
                        var bytes = WinAnsi.GetBytes(s);
                        output.Write(bytes, 0, bytes.Length);
                    }

                    Put("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
                    var offsets = new List<long>();
                    for (int i = 0; i < objects.Count; i++)
                    {
                        offsets.Add(output.Position);
                        Put((i + 1) + " 0 obj\n");
                        output.Write(objects[i], 0, objects[i].Length);
                        Put("\nendobj\n");
                    }
                    long xref = output.Position;
                    Put("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                    foreach (var offset in offsets)
                    {
                        Put(offset.ToString("D10") + " 00000 n \n");
                    }
                    Put("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                    return output.ToArray();
                }
            }

            public static byte[] Concat(params byte[][] parts)
            {
                return parts.SelectMany(p => p).ToArray();
            }
        }
    }
}
