// Stand-in for Spire.Pdf's PdfDocument: loads a PDF file, counts its pages and sends it to a printer.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Spire.Pdf
{
    public class PdfDocument
    {
        // "/Type /Page" but not "/Type /Pages".
        private static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?![A-Za-z])");

        private string _path;

        public PdfPageCollection Pages { get; } = new PdfPageCollection();

        public PdfPrintSettings PrintSettings { get; } = new PdfPrintSettings();

        public void LoadFromFile(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(bytes);
            if (!text.StartsWith("%PDF-"))
            {
                throw new InvalidDataException("Not a PDF file: " + path);
            }

            _path = Path.GetFullPath(path);
            Pages.Count = PageObject.Matches(text).Count;
        }

        /// <summary>
        /// Unlike Spire.Pdf, which prints the document itself, this passes the file to the shell's
        /// "printto" verb, so printing depends on a registered PDF application honouring the
        /// printer-name argument.
        /// </summary>
        public void Print()
        {
            if (_path == null)
            {
                throw new InvalidOperationException("No document loaded.");
            }

            var startInfo = new ProcessStartInfo(_path)
            {
                Verb = "printto",
                Arguments = "\"" + PrintSettings.PrinterName + "\"",
                UseShellExecute = true,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            using (Process.Start(startInfo))
            {
            }
        }
    }

    public class PdfPageCollection
    {
        public int Count { get; internal set; }
    }

    public class PdfPrintSettings
    {
        public string PrinterName { get; set; }
    }
}
