/*
 * Drives a report window. The user picks a ReportType and fills in the filter fields of a
 * ReportViewModel. GenerateReportCommand maps those filters to a ReportRequest, posts it to the
 * endpoint for the chosen type, and renders the returned rows in the window's ReportViewer named
 * "reportViewer". Changing SelectedReportType raises change notifications for the four
 * section-visibility properties so the filter panels update with it. ReportViewModel keeps the
 * filter values and exposes the dates in two forms: strings for the API call and short dates for
 * the printed report, with the end date extended to 23:59:59.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Reporting.WinForms;
using PH.Common.Extensions;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Reports
{
    public class ReportListViewModel : ViewModelBase
    {
        /// <summary>
        /// Created when the class is created, so the filter bindings and the request mapping have a
        /// source before the user enters anything.
        /// </summary>
        private ReportViewModel _reportViewModel = new ReportViewModel();
        public Window currentWindow;
        private ReportType _selectedReportType;
        public ReportListViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;

            CloseWindowCommand = new RelayCommand(CloseWindow);
            GenerateReportCommand = new RelayCommand(GenerateReportView);

        }
        private void GenerateReportView()
        {
            // The request is mapped before the report type is checked, so it is built even when
            // the type has no endpoint here.
            var request = Classes.Automapper.Map<ReportRequest>(ReportViewModel);

            object reportData;
        
            switch (SelectedReportType)
            {
                case ReportType.rptCategoryCount:
                    // Each call posts the mapped request as the body with an empty path argument,
                    // and the generic type decides how the rows are read back. Category counts
                    // come back as ReportCategoryData, while both order reports come back as
                    // orderedItem.
                    reportData = CalnetecApi.Select<List<ReportCategoryData>>(Method.Post, ReportTypeExtensions.ToEndpoint(SelectedReportType), "", request);
                    break;
                case ReportType.rptOrderHistory:
                    reportData = CalnetecApi.Select<List<orderedItem>>(Method.Post, ReportTypeExtensions.ToEndpoint(SelectedReportType), "", request);
                    break;
                case ReportType.rptOrderedItems:
                    reportData = CalnetecApi.Select<List<orderedItem>>(Method.Post, ReportTypeExtensions.ToEndpoint(SelectedReportType), "", request);
                    break;
                // Any other ReportType value leaves reportData null, which ends in the "No Data to
                // Report" message.
                default:
                    reportData = null;
                    break;
            }
            // Only null stops generation, so an empty list still goes on to render.
            if (reportData == null)
            {
                msgBox.Show(currentWindow, "No Data to Report");
                return;
            }

            ReportParameter[] rptParam = new ReportParameter[1];
            // The parameter value is the two short date strings joined by " - ", in the current
            // culture's date format.
            rptParam[0] = new ReportParameter("DatesBetween", ReportViewModel.reportDateStart + " - " + ReportViewModel.reportDateEnd);

            // If the window has no element of this type with that name, nothing is rendered and no
            // message is shown.
            if (currentWindow.FindName("reportViewer") is Microsoft.Reporting.WinForms.ReportViewer viewer)
            {
                // Reset comes before adding the data source so that data and settings from the
                // previous run do not stay in the local report.
                viewer.Reset();
                // "calnetecDataset" has to match the dataset name defined inside each .rdlc file.
                var reportDataSource = new ReportDataSource("calnetecDataset", reportData);
                viewer.LocalReport.DataSources.Add(reportDataSource);

                // The embedded resource name is built from the enum member name, so
                // rptOrderHistory loads SpecialOrders_Calnetec.Reports.rptOrderHistory.rdlc.
                // Renaming a member also means renaming its report resource.
                viewer.LocalReport.ReportEmbeddedResource = $"SpecialOrders_Calnetec.Reports.{SelectedReportType}.rdlc";
                // Parameters are set after the report definition is chosen, because they are
                // matched against the parameters that report declares.
                viewer.LocalReport.SetParameters(rptParam);
                viewer.RefreshReport();
            }
        }
        public ReportViewModel ReportViewModel
        {
            get
            {
                return _reportViewModel;
            }
            set
            {
                if (_reportViewModel != value)
                {
                    _reportViewModel = value;
                    RaisePropertyChanged(nameof(ReportViewModel));
                }
            }
        }
        private void CloseWindow()
        {
            currentWindow.Close();
        }

        public ReportType SelectedReportType
        {
            get
            {
                return _selectedReportType;
            }
            set
            {
                if (_selectedReportType != value)
                {
                    _selectedReportType = value;
                    RaisePropertyChanged(nameof(SelectedReportType));
                    // None of the visibility properties has a backing field; each is computed from
                    // _selectedReportType, so each must be re-raised here for the view to re-read
                    // it.
                    RaisePropertyChanged(nameof(DateSectionVisibility));
                    RaisePropertyChanged(nameof(NameSectionVisibility));
                    RaisePropertyChanged(nameof(ItemSectionVisibility));
                    RaisePropertyChanged(nameof(MinOrderSectionVisibility));

                }
            }
        }
        public Visibility DateSectionVisibility
        {
            get
            {
                // Every branch and the fallback return Visible, so the date section is always
                // shown.
                switch (_selectedReportType)
                {
                    case ReportType.rptCategoryCount:
                        return Visibility.Visible;
                    case ReportType.rptOrderHistory:
                        return Visibility.Visible;
                    case ReportType.rptOrderedItems:
                        return Visibility.Visible;
                }
                return Visibility.Visible;
            }
        }
        public Visibility NameSectionVisibility
        {
            get
            {
                // Visible only while the selection equals default(ReportType), the enum's zero
                // value, which is also the value before anything is selected.
                if (_selectedReportType == default(ReportType))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public Visibility ItemSectionVisibility
        {
            get
            {
                // Follows the same rule as NameSectionVisibility.
                if (_selectedReportType == default(ReportType))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public Visibility MinOrderSectionVisibility
        {
            get
            {
                // The minimum-quantity filter is shown only for rptOrderedItems.
                switch (_selectedReportType)
                {
                    case ReportType.rptCategoryCount:
                        return Visibility.Collapsed;
                    case ReportType.rptOrderHistory:
                        return Visibility.Collapsed;
                    case ReportType.rptOrderedItems:
                        return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public ICommand CloseWindowCommand { get; }
        public ICommand GenerateReportCommand { get; }

    }
    /// <summary>
    /// Holds the report filters. Names start empty, minQty starts at 1, and the date range starts
    /// as the first of the current month through the current moment.
    /// </summary>
    public class ReportViewModel : ViewModelBase
    {
        private string _firstName = "";
        public string firstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    RaisePropertyChanged(nameof(firstName));
                }
            }
        }
        private string _lastName = "";
        public string lastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    RaisePropertyChanged(nameof(lastName));
                }
            }
        }
        private string _itemName = "";
        public string itemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                if (_itemName != value)
                {
                    _itemName = value;
                    RaisePropertyChanged(nameof(itemName));
                }
            }
        }
        /// <summary>
        /// Midnight on the first day of the current month.
        /// </summary>
        private DateTime _dateStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        public DateTime dateStart
        {
            get
            {
                return _dateStart;
            }
            set
            {
                if (_dateStart != value)
                {
                    _dateStart = value;
                    RaisePropertyChanged(nameof(dateStart));
                }
            }
        }

        /// <summary>
        /// Holds the current time of day as well, but endOfDateEnd discards that time.
        /// </summary>
        private DateTime _dateEnd = DateTime.Now;
        public DateTime dateEnd
        {
            get
            {
                return _dateEnd;
            }
            set
            {
                if (_dateEnd != value)
                {
                    _dateEnd = value;
                    RaisePropertyChanged(nameof(dateEnd));
                }
            }
        }

        private int _minQty = 1;
        public int minQty
        {
            get
            {
                return _minQty;
            }
            set
            {
                if (_minQty != value)
                {
                    _minQty = value;
                    RaisePropertyChanged(nameof(minQty));
                }
            }
        }
        //These are used for API calls
        public string dateStartString
        {
            get
            {
                // dateStart is sent with its own time of day, which is midnight unless the binding
                // sets another time.
                return dateStart.ToMySQLString();
            }
        }
        public string dateEndString
        {
            get
            {
                return endOfDateEnd.ToMySQLString();
            }
        }
        private DateTime endOfDateEnd
        {
            get
            {
                // Truncates to midnight and adds 23:59:59, so a dateEnd of 14:30 on some day
                // becomes 23:59:59 on that same day and the API range covers the whole final day.
                return dateEnd.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            }
        }

        //These are used for the Report
        public string reportDateStart
        {
            get
            {
                // Short date in the current culture, used only for the DatesBetween report
                // parameter.
                return dateStart.ToShortDateString();
            }
        }
        public string reportDateEnd
        {
            get
            {
                // Uses endOfDateEnd, which has the same calendar date as dateEnd.
                return endOfDateEnd.ToShortDateString();
            }
        }
    }
}
