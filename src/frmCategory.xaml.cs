/*
 * Shows the details of one category in a window bound to a view model built from the category ID.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels.Settings;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmCategory.xaml
/// </summary>
public partial class frmCategory : Window
{
    public frmCategory(int categoryID)
    {
        CategoryDetailsViewModel vm = new(categoryID, this);
        DataContext = vm;
        InitializeComponent();
    }
}
