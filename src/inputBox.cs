using System;
using System.Windows;
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec {
    public sealed class inputBox {
        
        public static (string answer, MessageBoxResult messageBoxResult) Show(Window curForm, string labelText, string currentText = "", InputBoxType type=InputBoxType.Text)
        {
            // Owner and the returned values are only meaningful after ShowDialog returns, when the
            // modal dialog has closed.
            var f = new inputbox(labelText, currentText, type);
            try            
            {
                f.Owner = curForm;
            }
            catch
            {
                // An owner that cannot be set (not shown yet, or closing) leaves the box without one.
            }
            f.ShowDialog();
            return (f.Answer, f.Result);
        }
    }
}
