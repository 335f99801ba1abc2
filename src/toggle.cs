/*
 * Defines a ToggleButton subclass whose static constructor points WPF at a default style keyed by
 * its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SpecialOrders_Calnetec
{
    public class toggle :ToggleButton
    { 
        static toggle()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(toggle), new FrameworkPropertyMetadata(typeof(toggle)));
        }

    }
}
