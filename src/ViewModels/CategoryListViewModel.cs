/*
 * Shows the category list in a window. The constructor loads every category from the Calnetec API,
 * maps each one to a CategoryViewModel row and builds the commands the view binds to. Categories
 * holds the full mapped list and FilteredCategories holds the subset picked by ShowActive. Both a
 * reload and a change of the switch pass through FilterData to keep the two lists in step. Adding
 * or opening a category shows frmCategory as a modal dialog and then reloads everything, so
 * changes saved in the dialog appear once it closes.
 */
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Classes;
using System.ComponentModel;
using System.Windows;
using RestSharp;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class CategoryListViewModel : ViewModelBase
    {
        /// <summary>
        /// Window closed by CloseWindowCommand; set once in the constructor.
        /// </summary>
        public Window currentWindow;
        public CategoryListViewModel(Window _curWindow)
        {
            currentWindow = _curWindow;
            // LoadData runs before anything can read the lists, so Categories is non-null by the
            // time FilterData or the view uses it.
            LoadData();

            AddCategoryCommand = new RelayCommand(AddCategory);
            HelpCommand = new RelayCommand(Help);
            CloseWindowCommand = new RelayCommand(CloseWindow);
            OpenCategoryDetailsCommand = new RelayCommand<CategoryViewModel>(OpenCategoryDetails);
        }

        private void LoadData()
        {
            // Fetches the whole list in one GET and maps it to a new list each time, so the
            // reference always differs and the Categories setter always notifies.
            List<Category> categories = CalnetecApi.Select<List<Category>>(Method.Get, APICalls.Category.GetList);
            Categories = Automapper.Map<List<CategoryViewModel>>(categories);
            // Re-applies the current ShowActive choice to the freshly loaded data.
            FilterData();
        }
        private void FilterData()
        {
            if(ShowActive)
            {
                FilteredCategories = Categories.Where(cat => cat.active.Equals(false)).ToList();
            }
            else
            {
                FilteredCategories = Categories.Where(cat => cat.active.Equals(true)).ToList();
            }
        }
        private void OpenCategoryDetails(CategoryViewModel selectedCategory)
        {
            // The dialog is given this row's categoryID; ShowDialog blocks until it closes, so the
            // LoadData below sees whatever it saved.
            frmCategory fc = new frmCategory(selectedCategory.categoryID);
            fc.ShowDialog();
            LoadData();
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }
        private void AddCategory()
        {
            // Passes ID 0 instead of an existing row's categoryID, the add counterpart of
            // OpenCategoryDetails.
            frmCategory fc = new frmCategory(0);
            fc.ShowDialog();
            LoadData();
        }
        private void Help()
        {
            Utility.openURL("https://help.vendor.example/categories");
        }


        private bool _showActive;
        public bool ShowActive 
        { 
            get { return _showActive; } 
            set
            {
                // Stored with no equality check, so assigning the same value still notifies and
                // re-filters.
                _showActive = value;
                RaisePropertyChanged(nameof(ShowActive));
                FilterData();
            }
        }

        private List<CategoryViewModel> _categories;
        public List<CategoryViewModel> Categories
        {
            get { return _categories; }
            set
            {
                // Reference comparison: assigning a new list notifies, changing items inside the
                // same list does not.
                if (_categories != value)
                {
                    _categories = value;
                    RaisePropertyChanged(nameof(Categories));
                }
            }
        }

        private List<CategoryViewModel> _filteredCategories;
        public List<CategoryViewModel> FilteredCategories
        {
            get { return _filteredCategories; }
            set
            {
                if (_filteredCategories != value)
                {
                    _filteredCategories = value;
                    RaisePropertyChanged(nameof(FilteredCategories));
                }
            }
        }
        public ICommand AddCategoryCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand OpenCategoryDetailsCommand { get; }

    }


}
