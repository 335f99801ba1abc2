/*
 * Drives a dialog for creating or editing a repeating order schedule, with all form state held in
 * one ScheduleViewModel, CurSchedule. The constructor loads an existing schedule from the API by
 * ID, seeds a new one from an order, or builds defaults from the chemist profile. Most properties
 * write through to CurSchedule and then raise change notifications for the computed properties
 * that depend on them, such as visibility flags and the four forecast dates, so the bound view
 * re-reads them. Submit runs checkRequiredFields first, which also resolves the acting staff
 * member, then inserts or updates through CalnetecApi and closes the window on success;
 * DeleteSchedule deactivates the record instead. Supplier entry is a typed prefix filtered against
 * the cached active supplier list.
 */
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.ViewModels.Common;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RestSharp;
using System.Windows.Input;
using Notification.Wpf;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// View model for the schedule window; create versus edit mode is fixed by isNewRecord, which
    /// is set only in the constructor.
    /// </summary>
    public class ScheduleDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null unless Submit's insert succeeds, when it receives the ID returned by the API;
        /// being public, it can be read after the window has closed.
        /// </summary>
        public int? NewScheduleID;
        /// <summary>
        /// Order the new schedule is copied from; it is null when editing or when starting blank,
        /// and it is only read in the constructor.
        /// </summary>
        private OrderViewModel ScheduleTarget;


        /// <summary>
        /// Owner window for every message box raised here, and the window that CloseWindow and
        /// DeleteSchedule close.
        /// </summary>
        private System.Windows.Window currentWindow;
        /// <summary>
        /// Commands are created before any data loads so they exist whichever branch runs; an ID
        /// means edit mode, otherwise the schedule is new and is either copied from _ScheduleTarget
        /// or built from profile defaults.
        /// </summary>
        public ScheduleDetailsViewModel(Window _currentWindow, int? ScheduleID = null, OrderViewModel _ScheduleTarget = null)
        {
            currentWindow = _currentWindow;
            ScheduleTarget = _ScheduleTarget;
            this.SubmitCommand = new RelayCommand(Submit);
            this.DeleteCommand = new RelayCommand(DeleteSchedule);
            this.AddSupplierCommand = new RelayCommand(AddSupplier);
            this.CheckSupplierCommand = new RelayCommand(CheckSupplier);
            this.SelectSupplierCommand = new RelayCommand(SelectFirstSupplier);
            this.DispensePatientSearchCommand = new RelayCommand(DispensePatientSearch);
            this.CloseCommand = new RelayCommand(CloseWindow);
            this.HelpCommand = new RelayCommand(Help);
            this.SelectOnceOff = new RelayCommand(Check_OnceOff);
            this.SelectEveryXDays = new RelayCommand(Check_EveryXDays);
            this.SelectOnDayX = new RelayCommand(Check_OnDayX);
            this.SelectOnDayTypeX = new RelayCommand(Check_OnDayTypeX);
            if (ScheduleID != null)
            {
                // isNewRecord keeps its default of false on this path, which makes the Vis_ and
                // IsEnabled_ properties switch to their edit-mode values.
                loadData(ScheduleID.Value);
            }
            else
            {
                this.isNewRecord = true;
                if (_ScheduleTarget != null)
                {
                    // Fields shared with the order are copied by the mapper; only the start date
                    // is then recalculated.
                    CurSchedule = Automapper.Map<ScheduleViewModel>(ScheduleTarget);
                    // Start is one month after the requested date, or one month after today when
                    // the requested date has already passed; for example, requested 10 March with
                    // today 1 March gives 10 April, while requested 10 February gives 1 April.
                    // requestedDate must have a value here, or .Value throws.
                    CurSchedule.startDate = ScheduleTarget.requestedDate.Value < DateTime.Today ? DateTime.Today.AddMonths(1) : ScheduleTarget.requestedDate.Value.AddMonths(1);
                }
                else
                {
                    // Quantity 1 and the profile's category and contact defaults let a blank form
                    // pass the quantity check without extra input.
                    CurSchedule = new ScheduleViewModel()
                    {
                        scheduledDate = DateTime.Now,
                        categoryID = CalnetecMasterSettings.chemistProfile.categoryDefault,
                        itemQuantity = 1,
                        prefContact = CalnetecMasterSettings.chemistProfile.contactPrefDefault,
                        startDate = DateTime.Today
                    };
                }
            }
        }

        /// <summary>
        /// Replaces CurSchedule with the fetched record; the setter raises CurSchedule, so bindings
        /// routed through it refresh.
        /// </summary>
        private void loadData(int ScheduleID)
        {
            Schedule schedule = CalnetecApi.Select<Schedule>(Method.Get, APICalls.Schedules.Get, ScheduleID.ToString());
            CurSchedule = Automapper.Map<ScheduleViewModel>(schedule);
        }

        /// <summary>
        /// Validates, then inserts when new or updates when editing; the window closes only on a
        /// successful API call, so a failure leaves the form open for another try.
        /// </summary>
        private void Submit()
        {
            // Must run first because it also fills CurStaff, which the insert reads below; a false
            // result has already shown its own warning or an empty staff result.
            if (!checkRequiredFields())
                return;

            if (isNewRecord)
            {
                // For day-of-month schedules Frequency is the day number, so the start date must
                // fall on it; Frequency 15 with a start of 3 June is rejected.
                // DetailsStartDate.Value throws if no start date is set.
                if (scheduleType == ScheduleTypes.OnDayX)
                    if (DetailsStartDate.Value.Day != Frequency)
                    {
                        msgBox.Show(currentWindow, $"Please make the START date the same DAY of the month as your request ({Frequency}) then try again.", MessageBoxButton.OK);
                        return;
                    }


                // Stamps the creating staff member and the current time, overwriting the defaults
                // set in the constructor.
                CurSchedule.scheduledBy = CurStaff.staffID;
                CurSchedule.scheduledDate = DateTime.Now;
                //Insert new Schedule
                ScheduleInsert req = Automapper.Map<ScheduleInsert>(CurSchedule);
                (bool success, int? results) resp = CalnetecApi.Insert<ScheduleInsert>(APICalls.Schedules.Insert, req);
                // The insert returns the new ID alongside the success flag; it is kept in
                // NewScheduleID before the window closes.
                if (resp.success)
                {
                    ServiceManager.ShowNotification("Schedule created successfully", NotificationType.Information);
                    NewScheduleID = resp.results;
                    CloseWindow();
                }
                else
                {
                    ServiceManager.ShowNotification("Schedule failed to be created", NotificationType.Warning);
                }
            }
            else
            {
                //Update
                ScheduleUpdate req = Automapper.Map<ScheduleUpdate>(CurSchedule);
                // The update path sends CurSchedule as it stands; only the checks in
                // checkRequiredFields apply, and scheduledBy is left unchanged.
                if (CalnetecApi.Update<ScheduleUpdate>(APICalls.Schedules.Update, req))
                {
                    ServiceManager.ShowNotification("Schedule updated", NotificationType.Information);
                    CloseWindow();
                }
                else
                {
                    ServiceManager.ShowNotification("Schedule failed to update", NotificationType.Warning);
                }
            }
        }

        /// <summary>
        /// These four commands only set scheduleType; its setter does the rest, adjusting the order
        /// limit and refreshing every mode-dependent property.
        /// </summary>
        private void Check_OnceOff()
        {
            this.scheduleType = ScheduleTypes.OnceOff;
        }
        private void Check_EveryXDays()
        {
            this.scheduleType = ScheduleTypes.EveryXDays;
        }
        private void Check_OnDayX()
        {
            this.scheduleType = ScheduleTypes.OnDayX;
        }
        private void Check_OnDayTypeX()
        {
            this.scheduleType = ScheduleTypes.OnDayTypeX;
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        #region Properties

        private ScheduleViewModel _CurSchedule;
        /// <summary>
        /// Notifies only when a different instance is assigned; properties derived from CurSchedule
        /// are not raised here.
        /// </summary>
        public ScheduleViewModel CurSchedule
        {
            get { return _CurSchedule; }
            set
            {
                if (_CurSchedule != value)
                {
                    _CurSchedule = value;
                    this.RaisePropertyChanged("CurSchedule");
                }
            }
        }

        public ICommand HelpCommand { get; }
        public ICommand SubmitCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand AddSupplierCommand { get; }
        public ICommand DispensePatientSearchCommand { get; }
        public ICommand SelectOnceOff { get; }
        public ICommand SelectEveryXDays { get; }
        public ICommand SelectOnDayX { get; }
        public ICommand SelectOnDayTypeX { get; }
        public ICommand CheckSupplierCommand { get; }
        public ICommand SelectSupplierCommand { get; }
        /// <summary>
        /// Reads and writes CurSchedule.categoryID directly, so currentCategory resolves against
        /// the same value.
        /// </summary>
        public int OrderCategoryID
        {
            get
            {
                return CurSchedule.categoryID;
            }
            set
            {
                CurSchedule.categoryID = value;
                this.RaisePropertyChanged("OrderCategoryID");
            }
        }
        public string TitleText
        {
            get
            {
                // Only shown when Vis_TitleText finds an original order ID.
                return $"Originally based on Order #{CurSchedule.originalChemOrderID}";

            }
        }
        public string Text_Submit
        {
            get
            {
                if (isNewRecord)
                    return "Create";
                else
                    return "Update";
            }
        }
        public Visibility Vis_TitleText
        {
            get
            {
                if (CurSchedule.originalChemOrderID == null)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public Visibility Vis_ScheduleInfo
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public Visibility Vis_EditingRecord
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// A deactivatedBy greater than zero marks the schedule as deleted; DeleteSchedule sets it
        /// to the staff ID.
        /// </summary>
        public Visibility Vis_Deleted
        {
            get
            {
                if (CurSchedule.deactivatedBy > 0)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        public Visibility BtnDispenseVisibility
        {
            get
            {
                if (CalnetecLocalSettings.dispenseConnected)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        public Category currentCategory
        {
            get
            {
                // Returns null when the schedule's category is not among the active categories.
                return CalnetecMasterSettings.ActiveCategories.Where(cat => cat.categoryID.Equals(CurSchedule.categoryID)).FirstOrDefault();
            }
        }
        /// <summary>
        /// These lists come straight from the cached master settings, so AddSupplier must refresh
        /// that cache and raise supplierList to show a new entry.
        /// </summary>
        public List<Category> categoryList
        {
            get
            {
                return CalnetecMasterSettings.ActiveCategories;
            }
        }
        public List<Supplier> supplierList
        {
            get
            {
                return CalnetecMasterSettings.activeSuppliers;
            }
        }
        public List<ContactPrefs> contactPrefList
        {
            get { return CalnetecMasterSettings.contactPrefs; }
        }
        public Visibility OrderHistoryVisability
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Each IsEnabled_ and Vis_ pair below is true or Visible only for its own schedule type;
        /// the scheduleType setter raises them all when the type changes.
        /// </summary>
        public bool IsEnabled_EveryXDay
        {
            get
            {
                if (CurSchedule.ScheduleType != ScheduleTypes.EveryXDays)
                    return false;
                return true;
            }
        }
        public bool IsEnabled_OnDayTypeX
        {
            get
            {
                if (CurSchedule.ScheduleType != ScheduleTypes.OnDayTypeX)
                    return false;
                return true;
            }
        }
        public bool IsEnabled_OnDayX
        {
            get
            {
                if (CurSchedule.ScheduleType != ScheduleTypes.OnDayX)
                    return false;
                return true;
            }
        }
        public bool IsEnabled_OnceOff
        {
            get
            {
                if (CurSchedule.ScheduleType != ScheduleTypes.OnceOff)
                    return false;
                return true;
            }
        }
        public Visibility Vis_EveryXDays
        {
            get
            {
                if (CurSchedule.ScheduleType != ScheduleTypes.EveryXDays)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        public Visibility Vis_OnDayTypeX
        {
            get
            {
                if (CurSchedule.ScheduleType != ScheduleTypes.OnDayTypeX)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        public Visibility Vis_OnDayX
        {
            get
            {
                if (CurSchedule.ScheduleType != ScheduleTypes.OnDayX)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Delete is offered only for an existing schedule that has not already been deactivated.
        /// </summary>
        public Visibility Vis_Delete
        {
            get
            {
                if (!isNewRecord && !(CurSchedule.deactivatedBy > 0))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }


        //Staff Section
        public Staff CurStaff;
        /// <summary>
        /// Backs StaffCode; when it is non-empty, checkRequiredFields validates it instead of
        /// showing the staff login prompt.
        /// </summary>
        private string _StaffCode;
        /// <summary>
        /// Backs isNewRecord, which is set to true only in the constructor when no ID is given.
        /// </summary>
        private bool _isNewRecord;

        public Visibility Vis_StaffSection
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// True only while creating; for an existing schedule it is false.
        /// </summary>
        public bool IsEnabled_Page
        {
            get
            {
                if (isNewRecord)
                    return true;
                else
                    return false;
            }
        }

        #endregion

        #region Functions

        //Help
        private void Help()
        {
            Utility.openURL("https://www.specialorders.example/scheduler/");
        }

        /// <summary>
        /// Asks for confirmation, then a staff login; if the login returns null, nothing changes
        /// and the window stays open. The deactivation fields are set on CurSchedule before the API
        /// call, and the window closes whether or not the call succeeds.
        /// </summary>
        private void DeleteSchedule()
        {
            if (msgBox.Show(currentWindow, $"This will delete the schedule and no longer show reminders to create orders. Are you sure?",
                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                this.CurStaff = Utility.getStaffLogin();
                if (CurStaff != null)
                {
                    CurSchedule.deactivatedBy = CurStaff.staffID; ;
                    CurSchedule.deactivatedDate = DateTime.Now;
                    CurSchedule.IsActive = false;
                    ScheduleDeactivate req = Automapper.Map<ScheduleDeactivate>(CurSchedule);
                    if (CalnetecApi.Update<ScheduleDeactivate>(APICalls.Schedules.Deactivate, req))
                    {
                        ServiceManager.ShowNotification("Schedule has been successfully deactivated", NotificationType.Information);
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to update Schedule", NotificationType.Warning);
                    }
                    currentWindow.Close();
                }
            }
        }

        private void AddSupplier()
        {
            // Opens the supplier dialog with 0 and an empty string and blocks until it closes.
            frmSupplier wind = new frmSupplier(0, "");
            wind.ShowDialog();
            // Reloads profile settings so activeSuppliers includes any supplier just added;
            // raising supplierList then lets the view pick up the refreshed list.
            Utility.GetAllProfileSettings();
            this.RaisePropertyChanged("supplierList");
            // Putting the dialog's supplier name into the text runs the CurSupplierString setter,
            // which can show that supplier's warning.
            CurSupplierString = wind.vm.SupplierViewModel.SupplierName;
        }

        /// <summary>
        /// Looks up the patient in dispense by the typed names and, on a match, overwrites the
        /// names and phone with the stored values trimmed.
        /// </summary>
        private void DispensePatientSearch()
        {
            string firstName = CurSchedule.firstName;
            string lastName = CurSchedule.lastName;

            // Both names must be non-empty; a partial name in each is enough for the search.
            if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
            {
                ServiceManager.ShowNotification("Input part of first and last name to search", NotificationType.Warning);
                return;
            }

            (Customer value, bool isError) customerResponse = Utility.SearchDispenseCustomer(firstName, lastName);
            if (customerResponse.isError == false && customerResponse.value != null)
            {
                CurSchedule.firstName = customerResponse.value.firstName.Trim();
                CurSchedule.lastName = customerResponse.value.lastName.Trim();
                // The phone may be null in dispense, so ?. leaves CurSchedule.phone null, and the
                // check below then warns.
                CurSchedule.phone = customerResponse.value.phone?.Trim();

                if (string.IsNullOrEmpty(CurSchedule.phone))
                {
                    ServiceManager.ShowNotification("No phone number in dispense for this patient.", NotificationType.Warning);
                    return;
                }
            }
            else if (customerResponse.value == null && customerResponse.isError == false)
            {
                ServiceManager.ShowNotification("No Customer Found.", NotificationType.Warning);
                return;
            }
        }

        /// <summary>
        /// Changing the type also resets ScheduleOrderLimit: 1 for a once-off schedule, otherwise
        /// 0, which the Vis_ date checks treat as no limit. The limit is set before the
        /// notifications, so its own setter already refreshes the date visibilities.
        /// </summary>
        public ScheduleTypes scheduleType
        {
            get
            {
                return CurSchedule.ScheduleType;
            }
            set
            {
                CurSchedule.ScheduleType = value;
                if (value == ScheduleTypes.OnceOff)
                    ScheduleOrderLimit = 1;
                else
                    ScheduleOrderLimit = 0;
                this.RaisePropertyChanged("scheduleType");
                this.RaisePropertyChanged("Frequency");

                this.RaisePropertyChanged("IsEnabled_EveryXDay");
                this.RaisePropertyChanged("IsEnabled_OnDayTypeX");
                this.RaisePropertyChanged("IsEnabled_OnDayX");
                this.RaisePropertyChanged("IsEnabled_OnceOff");
                this.RaisePropertyChanged("Vis_EveryXDays");
                this.RaisePropertyChanged("Vis_OnDayX");
                this.RaisePropertyChanged("Vis_OnDayTypeX");
                this.RaisePropertyChanged("firstDate");
                this.RaisePropertyChanged("secondDate");
                this.RaisePropertyChanged("thirdDate");
                this.RaisePropertyChanged("forthDate");
                this.RaisePropertyChanged("Vis_SchduleForcastExtras");

                this.RaisePropertyChanged("IsEnabled_OrderLimit");
                this.RaisePropertyChanged("ScheduleOrderLimit");
            }
        }
        public string StaffCode
        {
            get
            {
                return _StaffCode;
            }
            set
            {
                _StaffCode = value;
                this.RaisePropertyChanged("StaffCode");
            }
        }
        public bool isNewRecord
        {
            get
            {
                return _isNewRecord;
            }
            set
            {
                _isNewRecord = value;
                this.RaisePropertyChanged("isNewRecord");
            }
        }

        /// <summary>
        /// Day-name-to-number pairs shared from DaysOfWeek for the weekday picker.
        /// </summary>
        public Dictionary<string, int> WeekDaysList { get { return DaysOfWeek.WeekDaysList; } }

        /// <summary>
        /// A once-off schedule has its limit fixed at 1 by the scheduleType setter, so editing the
        /// limit is disabled for it.
        /// </summary>
        public bool IsEnabled_OrderLimit
        {
            get
            {
                if (this.scheduleType != ScheduleTypes.OnceOff)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Writes both startDate and calculatedScheduleDate so they stay equal, then refreshes the
        /// forecast dates that start from it.
        /// </summary>
        public DateTime? DetailsStartDate
        {
            get => CurSchedule.startDate;
            set
            {
                CurSchedule.startDate = value;
                CurSchedule.calculatedScheduleDate = value;

                this.RaisePropertyChanged("DetailsStartDate");
                this.RaisePropertyChanged("firstDate");
                this.RaisePropertyChanged("secondDate");
                this.RaisePropertyChanged("thirdDate");
                this.RaisePropertyChanged("forthDate");
            }
        }
        /// <summary>
        /// Its meaning depends on the schedule type and is passed to
        /// ScheduleCalculator.GetNextDate; for OnDayX it is the day of the month, capped at 31 by
        /// checkRequiredFields.
        /// </summary>
        public int Frequency
        {
            get => CurSchedule.Frequency;
            set
            {
                CurSchedule.Frequency = value;
                this.RaisePropertyChanged("Frequency");
                this.RaisePropertyChanged("firstDate");
                this.RaisePropertyChanged("secondDate");
                this.RaisePropertyChanged("thirdDate");
                this.RaisePropertyChanged("forthDate");
            }
        }
        /// <summary>
        /// 0 means unlimited; the four Vis_ date properties raised here hide the forecast dates
        /// past the limit.
        /// </summary>
        public int ScheduleOrderLimit
        {
            get => CurSchedule.OrderLimit;
            set
            {
                CurSchedule.OrderLimit = value;
                this.RaisePropertyChanged("ScheduleOrderLimit");

                this.RaisePropertyChanged("Vis_SecondDate");
                this.RaisePropertyChanged("Vis_ThirdDate");
                this.RaisePropertyChanged("Vis_FourthDate");
                this.RaisePropertyChanged("Vis_ETCDate");
            }
        }

        /// <summary>
        /// The typed supplier text is stored as the schedule's supplier even when it matches no
        /// supplier. After each set, if the text exactly matches a supplier that has a warning
        /// message, that warning is shown in a dialog.
        /// </summary>
        public string CurSupplierString
        {
            get => CurSchedule.supplier;
            set
            {
                CurSchedule.supplier = value;
                this.RaisePropertyChanged("CurSupplierString");
                this.RaisePropertyChanged("filteredSupplierList");
                this.RaisePropertyChanged("CurSupplierString");
                this.RaisePropertyChanged("Vis_SupplierListBox");
                if (selectedSupplier != null && !string.IsNullOrEmpty(selectedSupplier.warningMessage))
                    msgBox.Show(currentWindow, selectedSupplier.warningMessage, MessageBoxButton.OK, false, "Supplier Warning: " + selectedSupplier.supplierName);
            }
        }
        public Supplier selectedSupplier
        {
            // Exact, case-sensitive match on the name; null while the text is partial or matches
            // nothing.
            get => supplierList.Where(s => s.supplierName.Equals(this.CurSchedule.supplier)).FirstOrDefault();
        }
        public List<string> supplierListString
        {
            get => supplierList.Select(supplier => supplier.supplierName).ToList();
        }
        /// <summary>
        /// Case-insensitive prefix match; null text is treated as empty, so every supplier matches.
        /// </summary>
        public List<string> filteredSupplierList => supplierListString.Where(s => s.StartsWith(CurSupplierString ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
        /// <summary>
        /// Completes the text to the first filtered name, but only when something has been typed.
        /// </summary>
        private void SelectFirstSupplier()
        {
            if (filteredSupplierList.Count > 0 && !string.IsNullOrEmpty(this.CurSupplierString))
                CurSupplierString = filteredSupplierList[0];
        }

        private void CheckSupplier()
        {
            bool supplierExists = supplierList.Where(s => s.supplierName.StartsWith(this.CurSupplierString)).ToList().Any();
        }

        /// <summary>
        /// The suggestion list hides when nothing matches, nothing is typed, or the single match
        /// already equals the text ignoring case; "ab" against "Abc" and "Abd" shows it, "abc"
        /// against only "Abc" hides it.
        /// </summary>
        public Visibility Vis_SupplierListBox
        {
            get
            {
                if (filteredSupplierList.Count == 0 || string.IsNullOrEmpty(this.CurSupplierString) || (filteredSupplierList.Count == 1 && this.CurSupplierString.ToLower() == filteredSupplierList[0].ToLower()))
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        private string _selectedSupplierString;
        /// <summary>
        /// Selecting a suggestion copies it into CurSupplierString only when different, which
        /// avoids repeating the warning dialog for the same text.
        /// </summary>
        public string selectedSupplierString
        {
            get
            {
                return _selectedSupplierString;
            }
            set
            {
                _selectedSupplierString = value;
                if (CurSupplierString != value)
                {
                    CurSupplierString = value;
                    this.RaisePropertyChanged("selectedSupplierString");
                }
                this.RaisePropertyChanged("CurSupplierString");
            }
        }

        /// <summary>
        /// Extra forecast rows appear for every type except once-off.
        /// </summary>
        public Visibility Vis_SchduleForcastExtras
        {
            get
            {
                if (scheduleType != ScheduleTypes.OnceOff)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// An existing schedule forecasts from its stored next date, a new one from the chosen
        /// start date.
        /// </summary>
        public DateTime? firstDate
        {
            get
            {
                if (!isNewRecord)
                    return CurSchedule.nextScheduleDate;
                else
                    return DetailsStartDate;
            }
        }
        /// <summary>
        /// Throws when firstDate is null, so secondDate to forthDate need a start or next date to
        /// evaluate.
        /// </summary>
        private DateTime firstDateValue
        {
            get
            {
                if (scheduleType == ScheduleTypes.OnDayX)
                    return firstDate.Value;
                return firstDate.Value;
            }
        }
        /// <summary>
        /// Each forecast date is computed from the previous one by GetNextDate on every read, so
        /// reading forthDate runs three calls through the chain.
        /// </summary>
        public DateTime secondDate
        {
            get
            {
                return ScheduleCalculator.GetNextDate(scheduleType, firstDateValue, Frequency);
            }
        }
        private DateTime secondDateValue
        {
            get
            {
                if (scheduleType == ScheduleTypes.OnDayX)
                    return secondDate;
                return secondDate;
            }
        }
        public DateTime thirdDate
        {
            get => ScheduleCalculator.GetNextDate(scheduleType, secondDateValue, Frequency);
        }
        private DateTime thirdDateValue
        {
            get
            {
                if (scheduleType == ScheduleTypes.OnDayX)
                    return thirdDate;
                return thirdDate;
            }
        }
        public DateTime forthDate
        {
            get => ScheduleCalculator.GetNextDate(scheduleType, thirdDateValue, Frequency);
        }


        /// <summary>
        /// A limit of 1 or a once-off type hides the second date; 0 shows it. With a limit of 3 the
        /// second and third dates show and the fourth and later rows hide; each property below
        /// raises its threshold by one.
        /// </summary>
        public Visibility Vis_SecondDate
        {
            get
            {
                if ((CurSchedule.OrderLimit < 2 && CurSchedule.OrderLimit != 0) || scheduleType == ScheduleTypes.OnceOff)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public Visibility Vis_ThirdDate
        {
            get
            {
                if ((CurSchedule.OrderLimit < 3 && CurSchedule.OrderLimit != 0) || scheduleType == ScheduleTypes.OnceOff)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public Visibility Vis_FourthDate
        {
            get
            {
                if ((CurSchedule.OrderLimit < 4 && CurSchedule.OrderLimit != 0) || scheduleType == ScheduleTypes.OnceOff)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public Visibility Vis_ETCDate
        {
            get
            {
                if ((CurSchedule.OrderLimit < 5 && CurSchedule.OrderLimit != 0) || scheduleType == ScheduleTypes.OnceOff)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Checks run in order and stop at the first failure, each showing its own warning except
        /// the staff step. The day cap comes before the staff prompt so an invalid day does not ask
        /// for a login first.
        /// </summary>
        private bool checkRequiredFields()
        {
            //First, check Day of Month
            if (CurSchedule.ScheduleType == ScheduleTypes.OnDayX && CurSchedule.Frequency > 31)
            {
                ServiceManager.ShowNotification("Please select 31 or less for day of month", NotificationType.Warning);
                return false;
            }

            //Use the entered staff code if given, otherwise ask for a staff login
            if (!string.IsNullOrEmpty(this.StaffCode) == true)
                this.CurStaff = Utility.ValidateStaffCode(this.StaffCode);
            else
                this.CurStaff = Utility.getStaffLogin();

            // A null staff result stops validation without a notification from this method.
            if (this.CurStaff == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(CurSchedule.firstName))
            {
                ServiceManager.ShowNotification("Please provide First Name", NotificationType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(CurSchedule.lastName))
            {
                ServiceManager.ShowNotification("Please provide Last Name", NotificationType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(CurSchedule.itemName))
            {
                ServiceManager.ShowNotification("Please provide Item Name", NotificationType.Warning);
                return false;
            }
            // Only zero is rejected; any other value, negative included, passes.
            if (CurSchedule.itemQuantity == 0)
            {
                ServiceManager.ShowNotification("Please provide Quantity", NotificationType.Warning);
                return false;
            }

            // Phone and SMS contact need a number of 8 or 10 characters; SMS additionally needs
            // exactly 10 starting with "04". An 8-character number passes for Phone but fails for
            // SMS, and a 10-character number starting with "03" also fails for SMS.
            if (CurSchedule.prefContactEnum == ContactPref.SMS || CurSchedule.prefContactEnum == ContactPref.Phone)
            {
                if (string.IsNullOrEmpty(CurSchedule.phone))
                {
                    ServiceManager.ShowNotification("You must record a phone number for the patient", NotificationType.Warning);
                    return false;
                }
                else
                {
                    if (CurSchedule.phone.Length != 8 && CurSchedule.phone.Length != 10)
                    {
                        ServiceManager.ShowNotification("The number is an incorrect length", NotificationType.Warning);
                        return false;
                    }
                    if (CurSchedule.prefContactEnum == ContactPref.SMS)
                    {
                        if (CurSchedule.phone.Length != 10 || (CurSchedule.phone.Length == 10 && CurSchedule.phone.Substring(0, 2) != "04"))
                        {
                            ServiceManager.ShowNotification("You have not entered a valid Mobile number for SMS", NotificationType.Warning);
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
