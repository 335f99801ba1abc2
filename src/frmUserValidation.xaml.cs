/*
 * Asks for staff validation through StaffValidationViewModel. The caller reads curStaff after the
 * dialog closes to get the staff member that the view model holds.
 */
using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for frmUserValidation.xaml
	/// </summary>
	public partial class frmUserValidation : Window
	{
		StaffValidationViewModel vm;
		public frmUserValidation()
		{
			this.vm = new StaffValidationViewModel(this);
			this.DataContext = vm;
			this.InitializeComponent();
		}
		public Staff curStaff { get { return vm.CurrentStaff; } }

	}
}
