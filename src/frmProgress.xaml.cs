/*
 * Shows progress text and a progress value set by the caller, and raises Cancel when the cancel
 * button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for frmProgress.xaml
	/// </summary>
	public partial class frmProgress : Window
	{
		public frmProgress()
		{
			this.InitializeComponent();
		}
		public string ProgressText { set { lblProgress.Content = value; } }
		public int ProgressValue { set { progress.Value = value; } }
		/// <summary>
		/// Starting with an empty delegate lets Cancel be raised even when no handler is attached.
		/// </summary>
		public event EventHandler Cancel = delegate { };

		private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
			this.Cancel(sender, e);
        }
	}
}
