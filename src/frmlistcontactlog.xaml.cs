/*
 * Opens the contact log window for a search type and an optional search ID, which defaults to an
 * empty string. Both go unchanged into the ContactLogViewModel bound as the data context.
 */
using RestSharp;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.ViewModels.Lists;
using System.Windows;
using System.Windows.Controls;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmListContactLog.xaml
    /// </summary>
    public partial class frmListContactLog : Window
    {
        public frmListContactLog(ContactLogSearchTypeEnum _logType, string _searchID = "")
        {
            ContactLogViewModel vm = new(this,_logType, _searchID);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
