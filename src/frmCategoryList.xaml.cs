/*
 * Shows the category list in a window whose data context is a view model that holds a reference
 * back to the window.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;
/// <summary>
/// Interaction logic for frmCategoryList.xaml
/// </summary>
public partial class frmCategoryList : Window
{
    public frmCategoryList()
    {
        CategoryListViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
