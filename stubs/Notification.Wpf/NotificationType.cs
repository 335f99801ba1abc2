// Stand-in for Notification.Wpf's NotificationType enum.
namespace Notification.Wpf
{
    public enum NotificationType
    {
        Information,
        Warning,
        Error
    }
}
