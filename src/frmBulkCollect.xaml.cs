/*
 * Shows the bulk-collect window. The given orders and the window itself go to a
 * BulkCollectViewModel, which becomes the data context before InitializeComponent runs, so
 * bindings find it as the XAML loads.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.ViewModels.BulkUpdates;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for frmBulkCollect.xaml
	/// </summary>
	public partial class frmBulkCollect : Window
	{
		public frmBulkCollect(List<OrderViewModel> _currentList)
		{
			BulkCollectViewModel vm = new BulkCollectViewModel(this, _currentList);
			this.DataContext = vm;
			this.InitializeComponent();
		}
	}
}
