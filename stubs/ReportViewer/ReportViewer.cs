// Stand-in for the Microsoft.Reporting.WinForms.ReportViewer control: renders its LocalReport to a PDF and opens it.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        private readonly Label _status = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private string _file;

        public ReportViewer()
        {
            Controls.Add(_status);
            _status.Click += (s, e) => Open();
        }

        public LocalReport LocalReport { get; private set; } = new LocalReport();

        public void Reset()
        {
            LocalReport = new LocalReport();
            _file = null;
            _status.Text = "";
        }

        /// <summary>
        /// Unlike the real control, which shows the rendered report inside itself, this writes a
        /// PDF to the temp folder and opens it with the shell's default handler; errors appear as
        /// label text.
        /// </summary>
        public void RefreshReport()
        {
            try
            {
                byte[] pdf = LocalReport.Render(format: "PDF");
                string name = Path.GetFileNameWithoutExtension(LocalReport.ReportEmbeddedResource ?? "Report");
                _file = Path.Combine(Path.GetTempPath(), name + " " + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pdf");
                File.WriteAllBytes(_file, pdf);
                _status.Text = "The report opened in your PDF viewer. Click here to open it again.";
                Open();
            }
            catch (Exception ex)
            {
                _file = null;
                _status.Text = "The report could not be shown: " + ex.Message;
            }
        }

        private void Open()
        {
            if (_file == null)
            {
                return;
            }
            try
            {
                Process.Start(_file);
            }
            catch (Exception ex)
            {
                _status.Text = "The report was saved to " + _file + " but could not be opened: " + ex.Message;
            }
        }
    }
}
