/*
 * Shows the bulk-accept window for a list of orders. Its view model is built from that list and
 * the window, then bound as the data context before the XAML loads.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for frmBulkAccept.xaml
	/// </summary>
	public partial class frmBulkAccept : Window
	{

		public frmBulkAccept(List<OrderViewModel> currentList)
		{
			BulkAcceptViewModel vm = new BulkAcceptViewModel(this,currentList);
			this.DataContext = vm;
			this.InitializeComponent();
		}
	}
}
