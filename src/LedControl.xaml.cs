/*
 * Defines a CheckBox subclass with two brush dependency properties, OnColor defaulting to green
 * and OffColor to red, so both can be set from bindings or styles.
 */
using System.Drawing;
using System.Windows.Controls;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    public class LedControl : CheckBox
    {
        public static readonly DependencyProperty OnColorProperty =
            DependencyProperty.Register("OnColor", typeof(System.Drawing.Brush), typeof(LedControl),
            new PropertyMetadata(System.Drawing.Brushes.Green));

        public static readonly DependencyProperty OffColorProperty =
            DependencyProperty.Register("OffColor", typeof(System.Drawing.Brush), typeof(LedControl),
            new PropertyMetadata(System.Drawing.Brushes.Red));

        /// <summary>
        /// Overrides the default style key, so the control uses a style keyed to LedControl instead
        /// of the CheckBox style.
        /// </summary>
        static LedControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LedControl),
                new FrameworkPropertyMetadata(typeof(LedControl)));
        }

        public System.Drawing.Brush OnColor
        {
            get { return (System.Drawing.Brush)GetValue(OnColorProperty); }
            set { SetValue(OnColorProperty, value); }
        }

        public System.Drawing.Brush OffColor
        {
            get { return (System.Drawing.Brush)GetValue(OffColorProperty); }
            set { SetValue(OffColorProperty, value); }
        }
    }
}
