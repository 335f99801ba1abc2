/*
 * Lets the user choose a dispense provider and enter its key and server name. The combo is filled
 * from the server's list of systems, and each choice shows or hides the fields that system needs.
 * Saving validates the inputs and writes them into the shared connection info, then tests the
 * connection and restores the old values if the test fails. It then enables speed scan, posts the
 * settings to the server and, for providers with a site integration, saves site settings through
 * the resolved dispense services. The window closes only when every step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Newtonsoft.Json;
using RestSharp;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Dispense;
using SpecialOrders_Calnetec.Services.Settings;
using PH.Common.Integration.Dispense;
using PH.IOC.Autofac;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for frmDispense.xaml
	/// </summary>
	public partial class frmDispense : Window
	{
		/// <summary>
		/// Systems from the server, kept so the combo items can be cast back to DispenseSystems in
		/// checkVisibilities.
		/// </summary>
		List<DispenseSystems> dispenseSystemList;
		public frmDispense()
		{
			this.InitializeComponent();
			// A null server name is shown as an empty box.
			this.txtServerName.Text = CalnetecMasterSettings.dispenseConnectionInfo.ServerName == null ? "" : CalnetecMasterSettings.dispenseConnectionInfo.ServerName;
			this.txtClientKey.Text = CalnetecMasterSettings.dispenseConnectionInfo.storeKey;

			// The combo must be filled before a saved provider can be selected in it.
			this.bindCmbDispenseSystem();
			// With no provider saved, nothing is selected and every optional field starts hidden.
			if(CalnetecMasterSettings.dispenseConnectionInfo.dispenseType != DispenseProviderIDs.None)
            {
				this.cmbDispenseSystem.SelectedValue = (int)CalnetecMasterSettings.dispenseConnectionInfo.dispenseType;
				this.checkVisibilities();
            }
            else
            {
				this.setVisCollapsed();
			}

		}

		
		private void bindCmbDispenseSystem()
        {
			// The list comes from a GET to the server and is bound as the combo's items.
			calnetecResponse res = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Get, APICalls.AlneVan.GetDispenseSystems, "", "", "", true, true, ""));
			dispenseSystemList = res.dispenseSystems;
			this.cmbDispenseSystem.ItemsSource = dispenseSystemList;
			

		}

		/// <summary>
		/// ZDispense and FRED Next cannot connect without a key, so saving stops before any setting is
		/// changed when the key box is empty.
		/// </summary>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			// SelectedValue is null when no provider has been chosen, so one must be chosen first.
			if (this.cmbDispenseSystem.SelectedValue == null)
			{
				msgBox.Show(this, "Please select your Dispense System", MessageBoxButton.OK);
				return;
			}
			// SelectedValue is read as text and parsed so it can be compared with the provider
			// ID's integer value.
			if (
					int.Parse(this.cmbDispenseSystem.SelectedValue.ToString()) == (int)DispenseProviderIDs.ZDispense
					&& String.IsNullOrEmpty(this.txtClientKey.Text)
				)
			{
				msgBox.Show(this, "Please get your CLIENT KEY from ZOFFICE and save it in the above box.  You must also enable 'CylaNex' as an Integration Provider", MessageBoxButton.OK);
				return;
			}
			if (
					int.Parse(this.cmbDispenseSystem.SelectedValue.ToString()) == (int)DispenseProviderIDs.FredNext
					&& String.IsNullOrEmpty(this.txtClientKey.Text)
				)
			{
				msgBox.Show(this, "Please provide your FRED Api Store Key", MessageBoxButton.OK);
				return;
			}
			// Settings are written to the shared connection info before the check because checkCon
			// tests whatever is stored there; a failed check puts the previous values back.
			dispenseDetails previous = JsonConvert.DeserializeObject<dispenseDetails>(JsonConvert.SerializeObject(CalnetecMasterSettings.dispenseConnectionInfo));
			CalnetecMasterSettings.dispenseConnectionInfo.ServerName = this.txtServerName.Text;
			CalnetecMasterSettings.dispenseConnectionInfo.storeKey = this.txtClientKey.Text;
			CalnetecMasterSettings.dispenseConnectionInfo.dispenseType = (PH.Common.Integration.Dispense.DispenseProviderIDs)this.cmbDispenseSystem.SelectedValue;


			if(!Utility.checkCon())
            {
				CalnetecMasterSettings.dispenseConnectionInfo = previous;
				msgBox.Show(Utility.getBestWindow(), "Please check your Dispense details then save again", MessageBoxButton.OK);
				return;
			}
			msgBox.Show(Utility.getBestWindow(), "Dispense Connection Successful", MessageBoxButton.OK);

			// These flags are set before the server save below, so they stay on even if that save
			// fails.
			CalnetecLocalSettings.dispenseConnected = true;

			CalnetecLocalSettings.RegistryLevel.speedScanOrder = true;
			CalnetecLocalSettings.RegistryLevel.speedScanSMS = true;
			msgBox.Show(this, "Speed Scan has been enabled. If you wish to disable it, please turn it off in Terminal Settings", MessageBoxButton.OK);

			// The posted body takes the text box values as entered; the server IP is kept from the
			// current connection info, or sent as "" when it is null.
			string postData = JsonConvert.SerializeObject(
				new dispenseDetails
				{
					ServerName = this.txtServerName.Text,
					storeKey = this.txtClientKey.Text,
					dispenseType = (PH.Common.Integration.Dispense.DispenseProviderIDs)this.cmbDispenseSystem.SelectedValue,
					dispenseServerIPAddress = CalnetecMasterSettings.dispenseConnectionInfo.dispenseServerIPAddress ?? ""
				},
				Newtonsoft.Json.Formatting.Indented);
			string result = Utility.callCalnetecAPI(Method.Post, APICalls.AlneVan.UpdateChemistDispenseSettings, "", postData, "", true, true, "");
			calnetecResponse res = JsonConvert.DeserializeObject<calnetecResponse>(result);
			// On failure the window stays open, and the connection info already written above is
			// kept.
			if (!res.Result)
			{
				msgBox.Show(this, "Integration info failed to save.", MessageBoxButton.OK);
				return;
			}

			// The site settings are then saved through the dispense settings service and handed to the
			// provider the app resolves, as at login. None and PosworksIP have no provider.
			DispenseProviderIDs providerID = CalnetecMasterSettings.dispenseConnectionInfo.dispenseType;
			if (providerID != DispenseProviderIDs.None && providerID != DispenseProviderIDs.PosworksIP)
			{
				UpdateDispenseSettingsResponse siteRes = Utility.saveDispenseSiteSettings(AutofacServiceLocator.Instance.Resolve<IDispenseProvider>(),
					AutofacServiceLocator.Instance.Resolve<IDispenseSettingsSerializer>(), AutofacServiceLocator.Instance.Resolve<IDispenseSettingsService>(),
					CalnetecMasterSettings.dispenseConnectionInfo.dispenseServerIPAddress);
				if (!siteRes.IsSuccessful)
				{
					msgBox.Show(this, siteRes.Response, MessageBoxButton.OK);
					return;
				}
			}
			// Reached only when the check, the server save and any site save all succeeded.
			this.Close();

		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The key and server rows follow the chosen system's reqKey and reqServerName flags. The
		/// FoxPro button and the Fred Plus section show only when the system name matches the exact
		/// text, so any other spelling or case keeps them hidden.
		/// </summary>
		private void checkVisibilities()
        {
			DispenseSystems dispSys = (DispenseSystems)this.cmbDispenseSystem.SelectedItem;

			if (dispSys.reqKey)
			{
				this.txtClientKey.Visibility = Visibility.Visible;
				this.lblClientKey.Visibility = Visibility.Visible;
			}
			else
			{
				this.txtClientKey.Visibility = Visibility.Collapsed;
				this.lblClientKey.Visibility = Visibility.Collapsed;
			}
			if (dispSys.reqServerName)
			{
				this.lblServerName.Visibility = Visibility.Visible;
				this.txtServerName.Visibility = Visibility.Visible;
			}
			else
			{
				this.lblServerName.Visibility = Visibility.Collapsed;
				this.txtServerName.Visibility = Visibility.Collapsed;
			}


			if (dispSys.dispenseSystemName == "Fred Classic")
            {
				this.btnFoxPro.Visibility = Visibility.Visible;
            }
            else
            {
				this.btnFoxPro.Visibility = Visibility.Collapsed;

			}

			if (dispSys.dispenseSystemName == "Fred Plus")
			{
				this.FredPlusSection.Visibility = Visibility.Visible;
			}
			else
			{
				this.FredPlusSection.Visibility = Visibility.Collapsed;

			}
			
			return;
		}

		/// <summary>
		/// Hides every optional field, for when no provider is saved yet.
		/// </summary>
		private void setVisCollapsed()
        {
			this.txtClientKey.Visibility = Visibility.Collapsed;
			this.lblClientKey.Visibility = Visibility.Collapsed;
			this.lblServerName.Visibility = Visibility.Collapsed;
			this.txtServerName.Visibility = Visibility.Collapsed;
			this.btnFoxPro.Visibility = Visibility.Collapsed;
			this.FredPlusSection.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Each new choice in the combo redraws the fields for that system.
		/// </summary>
		private void cmbDispenseSystem_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.checkVisibilities();
		}

        private void btnFoxPro_Click(object sender, RoutedEventArgs e)
		{
			// Use ProcessStartInfo class
			ProcessStartInfo info = new ProcessStartInfo(@".\FredConnect\vfpoledb.exe");
			info.UseShellExecute = true;
			// If the program cannot be started, the exception is caught and the window carries on.
			try
			{
				Process.Start(info);
			}
			catch (Exception)
			{

			}

		}

        private void btnFredPlus_Click(object sender, RoutedEventArgs e)
        {
			// The two notes show one after the other, each waiting for OK, before the survey page
			// opens.
			msgBox.Show(this, "Note: For question 2 select 'Authorisation'", MessageBoxButton.OK);
			msgBox.Show(this, "Note: For question 3 select 'OTHER' and input 'CylaNex'", MessageBoxButton.OK);
			Utility.openURL("https://surveys.fred.com.au/s3/3113be9ea829");

		}
    }
}
