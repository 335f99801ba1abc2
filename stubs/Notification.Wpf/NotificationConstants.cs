// Stand-in for Notification.Wpf.Constants' NotificationConstants (the global toast look).
using System.Windows.Media;
using Notification.Wpf.Controls;

namespace Notification.Wpf.Constants
{
    /// <summary>
    /// Unlike Notification.Wpf, there is no ErrorBackgroundColor here, so Error toasts take the
    /// warning colour.
    /// </summary>
    public static class NotificationConstants
    {
        public static Brush InformationBackgroundColor { get; set; } = new SolidColorBrush(Color.FromRgb(0x00, 0x80, 0x80));
        public static Brush WarningBackgroundColor { get; set; } = new SolidColorBrush(Color.FromRgb(0x80, 0x00, 0x20));
        public static double MessageSize { get; set; } = 14;
        public static NotificationPosition MessagePosition { get; set; } = NotificationPosition.TopCenter;
        public static double MaxWidth { get; set; } = 400;
    }
}
