// Stand-in for Notification.Wpf.Controls' NotificationPosition enum.
namespace Notification.Wpf.Controls
{
    public enum NotificationPosition
    {
        TopCenter,
        Center
    }
}
