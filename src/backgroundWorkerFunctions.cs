/*
 * Runs a caller-supplied DoWork handler on a BackgroundWorker behind a modal progress dialog.
 * Progress reports update the dialog's text and value. The dialog's Cancel event only requests
 * cancellation, so the handler must poll CancellationPending. Completion closes the dialog and
 * logs any error.
 */
using System;
using System.Windows;
using System.Security;
using System.ComponentModel;

namespace SpecialOrders_Calnetec
{
    public class backgroundWorkerFunctions
    {
        /// <summary>
        /// RunWorkerAsync must come before ShowDialog, because ShowDialog blocks the caller until
        /// the completion handler closes the dialog.
        /// </summary>
        public static void progressBar(BackgroundWorker worker, frmProgress pd, DoWorkEventHandler do_work)
        {
            pd.Cancel += (sender, e) => CancelProcess(sender, e, worker);
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.DoWork += do_work;
            worker.ProgressChanged += (sender, e) => worker_ProgressChanged(sender, e, pd);
            worker.RunWorkerCompleted += (sender, e) => worker_RunWorkerCompleted(sender, e, pd);
            worker.RunWorkerAsync();
            pd.ShowDialog();
        }

        private static void CancelProcess(object sender, EventArgs e, BackgroundWorker worker)
        {
            worker.CancelAsync();
        }

        private static void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e, frmProgress pd)
        {
            pd.Close();
            if (e.Error != null)
            {
                Utility.LogFile(e.Error.Message, "SMS sending failed", "progressBar", e.Error.LineNumber(), "backgroundWorkerFunctions", false, true);
            }

        }

        private static void worker_ProgressChanged(object sender, ProgressChangedEventArgs e, frmProgress pd)
        {

            // UserState is cast to string, so the work handler must report progress with a string
            // or null; a null state leaves just the prefix.
            pd.ProgressText = "SMS Sending: " + (string)e.UserState;
            pd.ProgressValue = e.ProgressPercentage;

        }
    }
}
