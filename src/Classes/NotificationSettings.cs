/*
 * Holds display settings for notifications: background brushes for information and warning
 * messages, a message size, a screen position and a maximum width. The parameterless constructor
 * leaves the brushes null and the numbers at zero, so those values must be assigned afterwards
 * through the setters.
 */
using System.Windows.Media;
using Notification.Wpf.Controls;

namespace SpecialOrders_Calnetec.Classes
{
    public class NotificationSettings
    {
        // Properties
        public SolidColorBrush InformationBackgroundColor { get; set; }
        public SolidColorBrush WarningBackgroundColor { get; set; }
        public int MessageSize { get; set; }
        public NotificationPosition MessagePosition { get; set; }
        public double MaxWidth { get; set; }

        // Constructors
        public NotificationSettings() { } 

        /// <summary>
        /// Copies each argument to its property as given, with no range or null checks.
        /// </summary>
        public NotificationSettings(SolidColorBrush informationBackgroundColor, SolidColorBrush warningBackgroundColor,
            int messageSize,NotificationPosition messagePosition, double maxWidth)
        {
            InformationBackgroundColor = informationBackgroundColor;
            WarningBackgroundColor = warningBackgroundColor;
            MessageSize = messageSize;
            MessagePosition = messagePosition;
            MaxWidth = maxWidth;
        }
    }
}
