using System.Windows;

using SpecialOrders_Calnetec.ViewModels.Reports;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmReportList.xaml
/// </summary>
public partial class frmReportList : Window
{
    public frmReportList()
    {
        // The view model finds the hosted ReportViewer by its name ("reportViewer") when a report
        // is generated.
        ReportListViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
