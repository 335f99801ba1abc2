/*
 * Shows search results for a search type and term. The view model is public so code holding the
 * window can reach it directly.
 */
using System.Windows;

using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Search;

namespace SpecialOrders_Calnetec;
/// <summary>
/// Interaction logic for frmSearchList.xaml
/// </summary>
public partial class frmSearchList : Window
{
    public SearchListViewModel vm;

    public frmSearchList(searchType SearchType, string searchVar)
    {
        vm = new(SearchType, searchVar, this);
        DataContext = vm;
        InitializeComponent();
    }
}
