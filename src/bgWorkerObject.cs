/*
 * Pairs a new BackgroundWorker with its own progress dialog for each instance.
 */
using System.ComponentModel;

namespace SpecialOrders_Calnetec
{
    public class bgWorkerObject
    {
        public BackgroundWorker worker = new BackgroundWorker();
        public frmProgress pd = new frmProgress();

    }
}
