/*
 * Backs the main dashboard window with three kinds of members: sizing values that switch on a
 * low-resolution flag, count labels and visibility flags built from the current dashboard values,
 * and commands bound to buttons. Most commands open a modal dialog and then call Refresh, which
 * fetches new dashboard values. The CurrentDBValues setter then raises change notifications for
 * the dependent labels and flags, and copies SMS, theme and global-warning values into shared
 * settings that other properties read back. The speed-scan path validates a script number, then
 * opens either the existing order or a new speed-scan dialog. The two search fields clear each
 * other, so normally only one search criterion is live.
 */
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using PH;
using SpecialOrders_Calnetec.Models.Dispense_Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// Apart from the owner window, its own state is the four input fields and the current
    /// dashboard values; everything else is read from shared static settings on each get.
    /// </summary>
    public class DashboardViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields for the two speed-scan boxes and the two search boxes; each is written
        /// through its property so the view is notified.
        /// </summary>
        string _speedScanOrder;
        string _speedScanSMS;
        string _searchName;
        string _searchOrderID;

        /// <summary>
        /// Layout values for small screens. Each getter reads isLowRes on every get, and nothing
        /// here raises a change for them, so a new flag value shows only when the bindings are
        /// evaluated again.
        /// </summary>
        public double MainButtonWidth { get { return (isLowRes) ? 100 : 200; } }
        public double ArrowImgWidth { get { return (isLowRes) ? 20 : 50; } }
        public double ArrowImgWidth_Portrait { get { return (isLowRes) ? 15 : 40; } }
        public double SpeedScanGapWidth { get { return (isLowRes) ? 4 : 40; } }
        public double MainFontSize { get { return (isLowRes) ? (16) : 24; } }
        public double SpeedScanWidth { get { return (isLowRes) ? (100) : 200; } }
        /// <summary>
        /// Returned as grid length strings: "0" removes the space, "*" and "2*" take shares of the
        /// remaining space, and "auto" sizes to content.
        /// </summary>
        public string SpaceAboveSearch { get { return (isLowRes) ? "0" : "*"; } }
        public string BotButtonHeightArea { get { return (isLowRes) ? "auto" : "2*"; } }
        public double LeftColWidth { get { return (isLowRes) ? (150) : 250; } }
        /// <summary>
        /// On low resolution the SMS schedule spans two columns instead of one.
        /// </summary>
        public int SMSSchedColSpan { get { return (isLowRes) ? (2) : 1; } }
        public int ScheduleOrdersFontSize { get { return (isLowRes) ? (12) : 18; } }
        public Thickness LowerButtonMargin { get { return (isLowRes) ? new Thickness(0, 2, 0, 0) : new Thickness(0, 10, 0, 0); } }
        public bool isLowRes { get { return SpecialOrders_Calnetec.Models.CalnetecLocalSettings.RegistryLevel.isLowRes; } }


        /// <summary>
        /// Latest dashboard values; written only through CurrentDBValues so that dependents get
        /// notified.
        /// </summary>
        DashboardValuesViewModel _CurrentDBValues;
        /// <summary>
        /// Window that owns the message boxes and most of the dialogs opened from here.
        /// </summary>
        System.Windows.Window currentWindow;

        /// <summary>
        /// Called once from the constructor. When the staff list is empty it warns and then opens
        /// the user list modally, so construction waits until that dialog closes.
        /// </summary>
        private void checkStaffExist()
        {
            if (CalnetecMasterSettings.staffData.Count == 0)
            {
                msgBox.Show(currentWindow, "You have no staff active in Calnetec, please create at least one.", MessageBoxButton.OK);
                frmUserList fum = new frmUserList();
                fum.ShowDialog();

            }
        }

        public void createSpeedScanOrder()
        {

            // Empty or null input stops here with a warning, before any service call.
            if (string.IsNullOrEmpty(speedScanOrder))
            {
                ServiceManager.ShowNotification("Script number is invalid", Notification.Wpf.NotificationType.Warning);
                return;
            }

            // The raw input is normalised by the helper first, and only the normalised text is
            // validated and used from here on.
            string scriptNumber = Utility.FixDispenseScriptNumber(speedScanOrder);

            // For example "12345" passes and "12A45" fails; a digit string above
            // 9223372036854775807 overflows long and also fails.
            if (!IsAllNumbers(scriptNumber))
            {
                ServiceManager.ShowNotification("Script number is invalid", Notification.Wpf.NotificationType.Warning);
                return;
            }

            // Looks up orders that already hold this script number; the orders list in the JSON
            // answer decides which branch runs.
            string callResult = Utility.callCalnetecAPI(RestSharp.Method.Get, APICalls.ListPages.ScriptNumberSearch, scriptNumber, "", "", true, true, "");
            calnetecResponse repsonse = JsonConvert.DeserializeObject<calnetecResponse>(callResult);

            // No order yet: load the script's data and offer a speed-scan dialog. When the data
            // comes back null nothing opens and the input stays for another try.
            if (repsonse.orders.Count == 0)
            {

                Script thisScript = Utility.getScriptData(scriptNumber);

                if (thisScript != null)
                {
                    frmSpeedScan nOrderWindow = new frmSpeedScan(thisScript, false);
                    nOrderWindow.ShowDialog();

                    // The matching backlog entry is removed only after a successful speed scan,
                    // and only when the profile uses the backlog.
                    if (nOrderWindow.success && CalnetecMasterSettings.chemistProfile.useFredBacklog)
                    {
                        List<FredNXTScriptLog> callResultFred = CalnetecApi.Select<List<FredNXTScriptLog>>(RestSharp.Method.Get, APICalls.FredLog.GetList);

                        // Deletion is sent only when the fetched log holds this script ID, matched
                        // by exact string equality.
                        if (callResultFred.Exists(p => p.fredScriptID.Equals(scriptNumber)))
                        {
                            FredNXTScriptLog getFredReturn = new FredNXTScriptLog()
                            {
                                fredScriptID = scriptNumber
                            };


                            // A false result leaves the entry in place; the user gets a warning
                            // but the flow carries on.
                            if (!CalnetecApi.Update(APICalls.FredLog.Delete, getFredReturn))
                            {
                                ServiceManager.ShowNotification("Failed to delete from Cache", Notification.Wpf.NotificationType.Warning);
                            }
                        }
                    }

                    // Cleared whenever script data was found, even if the dialog was cancelled.
                    speedScanOrder = string.Empty;

                }
            }
            else
            {
                // An order already exists, so the order form opens with the script number as its
                // third argument.
                ServiceManager.ShowNotification("Script matched with existing order - now opening", Notification.Wpf.NotificationType.Information);

                frmOrderMaster fom = new frmOrderMaster(null, null, scriptNumber, null);
                fom.ShowDialog();

                speedScanOrder = string.Empty;
            }

            // Runs on every path that gets past the two validation checks, including the one where
            // no script data was found.
            Refresh();


        }

        /// <summary>
        /// True when the text parses as a 64-bit integer; the parsed value itself is discarded.
        /// </summary>
        public bool IsAllNumbers(string input)
        {
            long n;
            return (long.TryParse(input, out n));
        }

        /// <summary>
        /// Bound with a Type as its parameter. The cast throws for anything else, and the type
        /// needs a public parameterless constructor for Activator. The window is used through
        /// dynamic, so Owner and ShowDialog are bound at run time.
        /// </summary>
        private void OpenNewWindow(object parameterFormType)
        {
            dynamic createdWindow = Activator.CreateInstance((Type)parameterFormType);
            if (createdWindow != null)
            {
                createdWindow.Owner = currentWindow;
                createdWindow.ShowDialog();
                Refresh();
            }
        }

        /// <summary>
        /// Works like OpenNewWindow, but the created window must expose ForceClose, which is read
        /// at run time. When it is true the window is not shown and a no-records warning appears
        /// instead; Refresh runs in both cases.
        /// </summary>
        private void OpenNewListWindow(object parameterFormType)
        {
            dynamic createdWindow = Activator.CreateInstance((Type)parameterFormType);
            if (createdWindow != null)
            {
                if (!createdWindow.ForceClose)
                {
                    createdWindow.Owner = currentWindow;
                    createdWindow.ShowDialog();
                }
                else
                {
                    ServiceManager.ShowNotification("No records to view", Notification.Wpf.NotificationType.Warning);
                }
                Refresh();
            }
        }

        /// <summary>
        /// Hands the SMS box text to the helper, then clears the box and refreshes without checking
        /// any result.
        /// </summary>
        public void SpeedScanSMS()
        {
            Utility.createSpeedScanSMS(speedScanSMS);
            speedScanSMS = string.Empty;
            Refresh();
        }

        private void Search()
        {
            // The order ID wins when both are set, though the setters normally keep only one of
            // them non-empty.
            bool isOrderEmpty = string.IsNullOrEmpty(searchOrderID);
            bool isNameEmpty = string.IsNullOrEmpty(searchName);

            if (isOrderEmpty && isNameEmpty)
            {
                ServiceManager.ShowNotification("Please input an order number or name before proceeding", Notification.Wpf.NotificationType.Warning);
                return;
            }

            frmSearchList fsl;

            if (!isOrderEmpty)
            {
                fsl = new frmSearchList(searchType.order, searchOrderID);
            }
            else
            {
                fsl = new frmSearchList(searchType.name, searchName);
            }

            fsl.Owner = currentWindow;

            // The search window is built and its result list checked before it is shown. An empty
            // result closes it unseen and leaves the inputs in place for editing.
            if (fsl.vm.listData.Count == 0)
            {
                ServiceManager.ShowNotification("No Orders found", Notification.Wpf.NotificationType.Warning);
                fsl.Close();
                return;
            }

            // Inputs are cleared only once results exist, and before the dialog blocks.
            searchOrderID = string.Empty;
            searchName = string.Empty;

            fsl.ShowDialog();


            Refresh();
        }

        private void HelpApp()
        {
            Utility.openURL("https://www.cylanex.example/help");
        }

        private void Help()
        {
            Utility.openURL("https://www.cylanex.example/orderflow/");
        }

        private void RemoteLogin()
        {
            // Shows the instructions first, then starts the support program through the same
            // helper used for web pages.
            msgBox.Show(currentWindow, "Please provide support with your 9 digit code when the SplashTop application runs.", MessageBoxButton.OK);
            Utility.openURL("CylaNexSupport.exe");
        }

        /// <summary>
        /// Ends the whole application, not only the dashboard window.
        /// </summary>
        private void Close()
        {
            Application.Current.Shutdown();
        }

        private void Schedule()
        {
            ScheduleControlList scl = new ScheduleControlList();
            scl.Owner = currentWindow;
            scl.ShowDialog();
            Refresh();

        }

        private void GlobalLink()
        {
            Utility.openURL("https://" + CalnetecMasterSettings.globalWarningInfo.globalWarningButtonLink);
        }

        private void Refresh()
        {
            // A failed update has already said so and gives null; the last values stay shown.
            CurrentDBValues = Utility.UpdateDashboardData() ?? CurrentDBValues;
        }

        /// <summary>
        /// Opens a blank order form: all four constructor arguments are null, unlike the speed-scan
        /// path, which passes the script number.
        /// </summary>
        private void NewRequest()
        {
            frmOrderMaster fom = new frmOrderMaster(null, null, null, null);
            fom.Owner = currentWindow;
            fom.ShowDialog();
            Refresh();
        }

        /// <summary>
        /// Bound with the chosen waiting-list row as its parameter; the batch order form gets that
        /// list, 0 and null.
        /// </summary>
        private void addPatientToList(WaitingListViewModel selectedWaitingList)
        {
            frmPatientBatchOrder fpbo = new frmPatientBatchOrder(selectedWaitingList, 0, null);
            fpbo.ShowDialog();

            Refresh();
        }

        /// <summary>
        /// Opens the patients on the chosen list, found by its batch ID.
        /// </summary>
        private void viewList(WaitingListViewModel selectedWaitingList)
        {
            frmPatientsOnList fpol = new frmPatientsOnList(selectedWaitingList.orderBatchID, "");
            fpol.ShowDialog();
            Refresh();
        }
        /// <summary>
        /// Profile settings are reloaded after the dialog closes and before Refresh, so changes
        /// made in the dialog reach the shared settings the dashboard reads.
        /// </summary>
        private void Settings()
        {
            settings sett = new settings();
            sett.Owner = currentWindow;
            sett.ShowDialog();

            Utility.GetAllProfileSettings();

            Refresh();
        }

        private void ContactLog()
        {
            // Opens the contact log for all types with an empty search string.
            frmListContactLog frm = new frmListContactLog(ContactLogSearchTypeEnum.All, "");
            frm.ShowDialog();
            Refresh();
        }

        private void WaitingList()
        {

            frmWaitingListList frmWLL = new frmWaitingListList();
            frmWLL.Owner = currentWindow;
            frmWLL.ShowDialog();
            Refresh();
        }


        /// <summary>
        /// Each count label wraps the number in parentheses, e.g. a ToOrder of 5 shows "(5)". These
        /// getters read CurrentDBValues, so it must already be set.
        /// </summary>
        public string ToOrderText
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.ToOrder})"; }
        }

        public string OnHoldText
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.OnHold})"; }
        }

        public string ToReceiveText
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.ToReceive})"; }
        }

        public string OverdueText
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.Overdue})"; }
        }

        public string ToCollectText
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.ToCollect})"; }
        }

        public string AwaitingPaymentText
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.AwaitingPayment})"; }
        }

        public string SMSResponsesText
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.SMSResponses})"; }
        }

        public string Text_ScheduleAlert
        {
            get { return $"({CurrentDBValues.dashboardButtonValues.ScheduleAlerts})"; }
        }

        public string Text_SMSSchedule
        {
            // This label carries its own text, e.g. a count of 7 gives "Scheduled SMSs (7)".
            get { return $"Scheduled SMSs ({CurrentDBValues.dashboardButtonValues.SMSSchedule})"; }
        }

        public string Version
        {
            get { return ("Version " + CalnetecLocalSettings.RegistryLevel.Version); }
        }

        public string GlobalWarning
        {
            // Read from the shared settings that the CurrentDBValues setter fills, not from
            // CurrentDBValues directly.
            get { return CalnetecMasterSettings.globalWarningInfo.globalWarning; }
        }

        public string LocalWarning
        {
            get { return CurrentDBValues.chemistProfileDashboardDetails.localWarning; }
        }


        /// <summary>
        /// The setter notifies the view, so clearing the value after a scan also empties the text
        /// box.
        /// </summary>
        public string speedScanOrder
        {
            get => _speedScanOrder;
            set
            {
                _speedScanOrder = value;
                RaisePropertyChanged(nameof(speedScanOrder));
            }
        }

        public string speedScanSMS
        {
            get => _speedScanSMS;
            set
            {
                _speedScanSMS = value;
                RaisePropertyChanged(nameof(speedScanSMS));
            }
        }

        /// <summary>
        /// Setting a non-empty name clears the order ID, and the reverse. Example: setting
        /// searchName to "abc" sets searchOrderID to empty; that nested set sees an empty value, so
        /// it clears nothing back and the recursion stops there. Both names are raised because
        /// either may have changed.
        /// </summary>
        public string searchName
        {
            get => _searchName;
            set
            {
                _searchName = value;

                if (!string.IsNullOrEmpty(value))
                {
                    searchOrderID = string.Empty;
                }

                RaisePropertyChanged(nameof(searchName));
                RaisePropertyChanged(nameof(searchOrderID));
            }
        }

        public string searchOrderID
        {
            get => _searchOrderID;
            set
            {
                _searchOrderID = value;

                // Mirror of searchName; setting either one to empty clears nothing.
                if (!string.IsNullOrEmpty(value))
                {
                    searchName = string.Empty;
                }

                RaisePropertyChanged(nameof(searchOrderID));
                RaisePropertyChanged(nameof(searchName));
            }
        }

        public string SubscriptionWarning
        {
            get
            {
                // When the profile is a free user and announcements are not hidden, no text shows.
                // Otherwise the subscription status picks the message, and trials show the next
                // payment date in short date format.
                if (CalnetecMasterSettings.chemistProfile.freeUser && !CalnetecLocalSettings.RegistryLevel.HideAnnounce)
                    return "";

                switch (CalnetecMasterSettings.chemistProfile.stripeSubStatus)
                {
                    case StripeSubStatus.past_due:
                        return "PAYMENT ERROR - Your subscription will soon be deactivatated.  Go to Settings -> Pharmacy Details and open the payment portal to fix this!";

                    case StripeSubStatus.canceled:
                        return "SUBSCRIPTION INACTIVE - Navigate to Settings > Pharmacy Details to access the payment portal and reactivate your subscription!";

                    case StripeSubStatus.trialing:
                        return "Trial mode - ending " + CalnetecMasterSettings.chemistProfile.stripeNextPayment.ToShortDateString();

                    default:
                        return "";
                }
            }
        }

        public Visibility Vis_SpeedScanSection
        {
            get
            {
                // The speed-scan area needs both the dispense connection and an active
                // subscription; the two flags below then choose which scan boxes show inside it.
                if (!CalnetecLocalSettings.dispenseConnected || !CalnetecLocalSettings.subActive)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_SpeedScanOrder
        {
            get
            {
                if (!CalnetecLocalSettings.RegistryLevel.speedScanOrder)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_SpeedScanSMS
        {
            get
            {
                if (!CalnetecLocalSettings.RegistryLevel.speedScanSMS)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_AddPatientList
        {
            get
            {
                if (!CalnetecLocalSettings.subActive)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_GlobalWarning
        {
            get
            {
                // Shown only when there is warning text, announcements are not hidden and the
                // subscription is active.
                if (!string.IsNullOrEmpty(CalnetecMasterSettings.globalWarningInfo.globalWarning) && !CalnetecLocalSettings.RegistryLevel.HideAnnounce && CalnetecLocalSettings.subActive)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        public Visibility Vis_GlobalWarningLink
        {
            get
            {
                // The link button first needs the warning itself to be shown, then a non-empty
                // link.
                if (Vis_GlobalWarning == Visibility.Collapsed || string.IsNullOrEmpty(CalnetecMasterSettings.globalWarningInfo.globalWarningButtonLink))
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_LocalWarning
        {
            get
            {
                // Unlike the global warning, this one does not depend on the subscription being
                // active.
                if (!string.IsNullOrEmpty(CurrentDBValues.chemistProfileDashboardDetails.localWarning) && !CalnetecLocalSettings.RegistryLevel.HideAnnounce)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        public Visibility Vis_SMSSchedule
        {
            get
            {
                // Count-driven flags: a count of zero collapses the item, and any other count
                // shows it.
                if (CurrentDBValues.dashboardButtonValues.SMSSchedule == 0)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_AwaitingPayment
        {
            get
            {
                if (CurrentDBValues.dashboardButtonValues.AwaitingPayment == 0)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_OnHold
        {
            get
            {
                if (CurrentDBValues.dashboardButtonValues.OnHold == 0)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_Overdue
        {
            get
            {
                if (CurrentDBValues.dashboardButtonValues.Overdue == 0)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_SMSResponse
        {
            get
            {
                // Hidden rather than Collapsed at zero, so the control keeps its layout space and
                // nearby items do not shift; the schedule alerts flag below does the same.
                if (CurrentDBValues.dashboardButtonValues.SMSResponses == 0)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_WaitingList
        {
            get
            {
                // Depends on the shared order lists, not the dashboard counts, yet it is re-raised
                // whenever the dashboard values change.
                if (CalnetecMasterSettings.orderLists.Count == 0)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public Visibility Vis_ScheduleAlertList
        {
            get
            {
                if (CurrentDBValues.dashboardButtonValues.ScheduleAlerts == 0)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }
        }

        public bool isEnabled_RequestOrder
        {
            get
            {
                // Tracks the subscription flag on each read; nothing here raises a change for it.
                return CalnetecLocalSettings.subActive;
            }
        }

        /// <summary>
        /// The setter dereferences value, so the object passed in must not be null; the constructor
        /// passes its argument straight through.
        /// </summary>
        public DashboardValuesViewModel CurrentDBValues
        {
            get => _CurrentDBValues;

            set
            {
                _CurrentDBValues = value;
                RaisePropertyChanged(nameof(CurrentDBValues));

                // Every label and flag computed from the dashboard values is re-raised. The
                // speed-scan flags read only local settings but are raised here too, so a Refresh
                // also picks up changes to them.
                RaisePropertyChanged(nameof(ToOrderText));
                RaisePropertyChanged(nameof(OnHoldText));
                RaisePropertyChanged(nameof(ToReceiveText));
                RaisePropertyChanged(nameof(OverdueText));
                RaisePropertyChanged(nameof(AwaitingPaymentText));

                RaisePropertyChanged(nameof(ToCollectText));
                RaisePropertyChanged(nameof(SMSResponsesText));
                RaisePropertyChanged(nameof(Text_ScheduleAlert));
                RaisePropertyChanged(nameof(LocalWarning));

                RaisePropertyChanged(nameof(Vis_WaitingList));
                RaisePropertyChanged(nameof(Vis_LocalWarning));
                RaisePropertyChanged(nameof(Vis_AwaitingPayment));
                RaisePropertyChanged(nameof(Vis_OnHold));
                RaisePropertyChanged(nameof(Vis_Overdue));
                RaisePropertyChanged(nameof(Vis_SMSResponse));
                RaisePropertyChanged(nameof(Vis_SpeedScanOrder));
                RaisePropertyChanged(nameof(Vis_SpeedScanSMS));
                RaisePropertyChanged(nameof(Vis_SpeedScanSection));
                RaisePropertyChanged(nameof(Vis_ScheduleAlertList));
                RaisePropertyChanged(nameof(Vis_SMSSchedule));
                RaisePropertyChanged(nameof(Text_SMSSchedule));

                // Copies server values into the shared settings that other code reads. The global
                // warning must be copied before its dependents are raised, or the bindings would
                // read the previous text.
                CalnetecMasterSettings.chemistProfile.allowSMSResponse = value.chemistProfileDashboardDetails.allowSMSResponse;
                CalnetecMasterSettings.smsProviderDetails.ResponseSMSProvider = value.SMSSettings.ResponseSMSProvider;
                CalnetecMasterSettings.smsProviderDetails.StandardSMSProvider = value.SMSSettings.StandardSMSProvider;
                CalnetecMasterSettings.chemistProfile.SMSProviderOverride = value.chemistProfileDashboardDetails.SMSProviderOverride;
                CalnetecMasterSettings.chemistProfile.theme = value.chemistProfileDashboardDetails.theme;

                CalnetecMasterSettings.globalWarningInfo.globalWarning = value.globalWarningInfo.globalWarning;
                CalnetecMasterSettings.globalWarningInfo.globalWarningButtonLink = value.globalWarningInfo.globalWarningButtonLink;
                RaisePropertyChanged(nameof(GlobalWarning));
                RaisePropertyChanged(nameof(Vis_GlobalWarning));
                RaisePropertyChanged(nameof(Vis_GlobalWarningLink));
                RaisePropertyChanged(nameof(SubscriptionWarning));
            }
        }

        /// <summary>
        /// Get-only commands, so each one is assigned once in the constructor.
        /// </summary>
        public ICommand OpenNewWindowCommand { get; }

        public ICommand OpenNewListWindowCommand { get; }
        public ICommand NewRequestCommand { get; }
        public ICommand SpeedScanOrderCommand { get; }
        public ICommand SpeedScanSMSCommand { get; }
        public ICommand SearchCommand { get; }
        public ICommand AdvancedSearchCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand HelpAppCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand GlobalLinkCommand { get; }
        public ICommand RemoteLoginCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand ScheduleCommand { get; }
        public ICommand WaitingListCommand { get; }
        public ICommand ContactLogCommand { get; }
        public ICommand SettingsCommand { get; }
        public ICommand addPatientToListCommand { get; }

        public ICommand viewListCommand { get; }

        /// <summary>
        /// Order matters here: CurrentDBValues is set first so bindings have data, and the staff
        /// check can block on modal dialogs before any command is created.
        /// </summary>
        public DashboardViewModel(Window _currentWindow, DashboardValuesViewModel _CurrentDBValues)
        {
            currentWindow = _currentWindow;
            CurrentDBValues = _CurrentDBValues;

            checkStaffExist();

            OpenNewWindowCommand = new RelayCommand<object>(OpenNewWindow);
            OpenNewListWindowCommand = new RelayCommand<object>(OpenNewListWindow);
            NewRequestCommand = new RelayCommand(NewRequest);
            GlobalLinkCommand = new RelayCommand(GlobalLink);
            SpeedScanOrderCommand = new RelayCommand(createSpeedScanOrder);
            SpeedScanSMSCommand = new RelayCommand(SpeedScanSMS);
            SearchCommand = new RelayCommand(Search);
            // Advanced search reuses OpenNewWindow with a fixed type instead of a bound parameter.
            AdvancedSearchCommand = new RelayCommand(() => OpenNewWindow(typeof(frmAdvancedSearch)));
            HelpCommand = new RelayCommand(Help);
            HelpAppCommand = new RelayCommand(HelpApp);
            CloseCommand = new RelayCommand(Close);
            RemoteLoginCommand = new RelayCommand(RemoteLogin);
            RefreshCommand = new RelayCommand(Refresh);
            WaitingListCommand = new RelayCommand(WaitingList);
            ScheduleCommand = new RelayCommand(Schedule);
            ContactLogCommand = new RelayCommand(ContactLog);
            SettingsCommand = new RelayCommand(Settings);
            // These two typed commands expect the binding to pass the selected
            // WaitingListViewModel.
            addPatientToListCommand = new RelayCommand<WaitingListViewModel>(addPatientToList);
            viewListCommand = new RelayCommand<WaitingListViewModel>(viewList);


        }


    }
}
