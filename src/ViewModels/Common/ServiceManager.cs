/*
 * Keeps one notification manager, and optionally one set of display settings, per layout in static
 * dictionaries, and shows notifications through them. Initialise must run for a layout before
 * ShowNotification uses it, or ShowNotification throws. Because display settings live in the
 * library's global NotificationConstants, each show first copies that layout's stored settings
 * back into them.
 */
using Notification.Wpf;
using Notification.Wpf.Constants;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models.Enums;
using System;
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.ViewModels.Common
{
    /// <summary>
    /// Gives you access to some very useful cross-application functions, such as
    /// user messaging, notifications and other application wide settings
    /// </summary>
    public static class ServiceManager
    {
        private static Dictionary<NotificationLayout, INotificationManager> _notificationManagers = new Dictionary<NotificationLayout, INotificationManager>();
        private static Dictionary<NotificationLayout, NotificationSettings> _notificationSettings = new Dictionary<NotificationLayout, NotificationSettings>();

        //This needs to be set at initialisation
        public static void Initialise(NotificationLayout name, INotificationManager notificationManager, NotificationSettings settings = null)
        {
            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }
            // Registering a layout again replaces its manager. Passing no settings leaves any
            // settings stored earlier for that layout in place.
            _notificationManagers[name] = notificationManager;
            if (settings != null)
            {
                // Settings are applied to the global constants at once as well as stored, so
                // notifications from other layouts also use them until another layout's settings
                // are applied again.
                NotificationConstants.InformationBackgroundColor = settings.InformationBackgroundColor;
                NotificationConstants.MessagePosition = settings.MessagePosition;
                NotificationConstants.MessageSize = settings.MessageSize;
                NotificationConstants.WarningBackgroundColor = settings.WarningBackgroundColor;

                NotificationConstants.MaxWidth = settings.MaxWidth;

                _notificationSettings[name] = settings;
            }
        }

        public static void ShowNotification(string text, NotificationType type = NotificationType.Information, string title = "", NotificationLayout layout = NotificationLayout.Default)
        {
            if (_notificationManagers.TryGetValue(layout, out var notificationManager))
            {
                // A layout registered without settings shows with whatever constants were applied
                // last, which may be another layout's.
                if (_notificationSettings.TryGetValue(layout, out var settings))
                {
                    NotificationConstants.InformationBackgroundColor = settings.InformationBackgroundColor;
                    NotificationConstants.WarningBackgroundColor = settings.WarningBackgroundColor;
                    NotificationConstants.MessageSize = settings.MessageSize;
                    NotificationConstants.MessagePosition = settings.MessagePosition;
                    NotificationConstants.MaxWidth = settings.MaxWidth;
                }

                notificationManager.Show(title, text, type);
            }
            else
            {
                throw new InvalidOperationException($"Notification manager '{layout}' not initialized.");
            }
        }
    }

      
}
