/*
 * Window that shows SpeedScanSMSViewModel for the given Script and passes itself to the view
 * model. Pressing Return in the script number box runs the view model's AddScriptCommand.
 */
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.SpeedScanSMS;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SpecialOrders_Calnetec
{
    public partial class frmSpeedScanSMS : Window
    {
        public frmSpeedScanSMS(Script currentData)
        {            
            InitializeComponent();

            var vm = new SpeedScanSMSViewModel(currentData, this);
            DataContext = vm;

            // Focus plus a full selection lets typing replace the existing SMS text at once.
            txtSMS.Focus();
            txtSMS.SelectAll();
        }

        private void txtScriptNumberSMS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ((SpeedScanSMSViewModel)this.DataContext).AddScriptCommand.Execute(null);                
                e.Handled = true;
            }
        }
    }
}
