/*
 * Code-behind for a progress window; it only loads its XAML and has no logic of its own.
 */
using System.Windows;

namespace SpecialOrders_Calnetec.Views.Common
{
    /// <summary>
    /// Interaction logic for PatientAllocationProgress.xaml
    /// </summary>
    public partial class PatientAllocationProgress : Window
    {
        public PatientAllocationProgress()
        {
            InitializeComponent();
        }
    }
    
}
