// Stand-in for Notification.Wpf's INotificationManager interface.
namespace Notification.Wpf
{
    public interface INotificationManager
    {
        void Show(string title, string message, NotificationType type);
    }
}
