/*
 * Bare window whose only behaviour is closing itself when its close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpecialOrders_Calnetec
{
    public partial class TEMPLATE : Window
    {
        public TEMPLATE()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
