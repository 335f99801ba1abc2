using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Properties;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    public sealed class msgBox
    {
        /// <summary>
        /// Shows the custom dialog modally from any thread, marshalling to the UI dispatcher when
        /// needed. curForm must not be null.
        /// </summary>
        public static MessageBoxResult Show(Window curForm, string message, MessageBoxButton _btnType = MessageBoxButton.OK, bool IsBugReport = false, string MessageBoxTitle = "")
        {
            if (curForm == null)
                throw new ArgumentNullException(nameof(curForm), "The current window must not be null.");

            MessageBoxResult TempResult;
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                TempResult = Application.Current.Dispatcher.Invoke(() =>
                    ShowMessageBox(curForm, message, _btnType, IsBugReport, MessageBoxTitle));
            }
            else
            {
                TempResult = ShowMessageBox(curForm, message, _btnType, IsBugReport, MessageBoxTitle);
            }
            return TempResult;
        }

        private static MessageBoxResult ShowMessageBox(Window curForm, string message, MessageBoxButton _btnType, bool IsBugReport, string MessageBoxTitle)
        {
            CustMessageBox msgBox = new CustMessageBox(message, _btnType, IsBugReport, MessageBoxTitle, "");
            try
            {
                // WPF accepts only an owner that has been shown (has a window handle), so a window
                // not shown yet (e.g. login during its constructor) leaves the box ownerless. If the
                // assignment throws (owner closing or on another thread), the box shows without one.
                if (new System.Windows.Interop.WindowInteropHelper(curForm).Handle != IntPtr.Zero)
                    msgBox.Owner = curForm;
            }
            catch
            {
            }
            // Blocks until the dialog closes. Result holds the button the user chose.
            msgBox.ShowDialog();
            return msgBox.Result;
        }
    }
}
