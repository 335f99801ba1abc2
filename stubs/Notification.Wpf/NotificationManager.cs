// Stand-in for Notification.Wpf's NotificationManager: shows a small self-closing toast window.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Notification.Wpf.Constants;
using Notification.Wpf.Controls;

namespace Notification.Wpf
{
    public class NotificationManager : INotificationManager
    {
        private static readonly TimeSpan ShowFor = TimeSpan.FromSeconds(4);

        public NotificationManager()
        {
        }

        /// <summary>
        /// In this stub every type but Information gets the warning background, while
        /// Notification.Wpf colours each type separately.
        /// </summary>
        public void Show(string title, string message, NotificationType type)
        {
            var app = Application.Current;
            if (app == null)
            {
                return;
            }

            // Read the global look now: callers set it just before each Show.
            Brush background = type == NotificationType.Information
                ? NotificationConstants.InformationBackgroundColor
                : NotificationConstants.WarningBackgroundColor;
            double fontSize = NotificationConstants.MessageSize;
            double maxWidth = NotificationConstants.MaxWidth;
            NotificationPosition position = NotificationConstants.MessagePosition;

            app.Dispatcher.BeginInvoke(new Action(() => ShowToast(title, message, background, fontSize, maxWidth, position)));
        }

        private static void ShowToast(string title, string message, Brush background, double fontSize, double maxWidth, NotificationPosition position)
        {
            var panel = new StackPanel { Margin = new Thickness(16, 10, 16, 10) };
            if (!string.IsNullOrEmpty(title))
            {
                panel.Children.Add(new TextBlock
                {
                    Text = title,
                    FontWeight = FontWeights.Bold,
                    FontSize = fontSize,
                    Foreground = Brushes.White,
                    TextWrapping = TextWrapping.Wrap
                });
            }
            panel.Children.Add(new TextBlock
            {
                Text = message ?? "",
                FontSize = fontSize,
                Foreground = Brushes.White,
                TextWrapping = TextWrapping.Wrap
            });

            var window = new Window
            {
                Content = new Border { Background = background ?? Brushes.Teal, CornerRadius = new CornerRadius(4), Child = panel },
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                MaxWidth = maxWidth > 0 ? maxWidth : double.PositiveInfinity,
                ShowActivated = false,
                Focusable = false,
                Topmost = true,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.Manual
            };

            window.Loaded += (s, e) =>
            {
                Rect area = SystemParameters.WorkArea;
                window.Left = area.Left + (area.Width - window.ActualWidth) / 2;
                window.Top = position == NotificationPosition.Center
                    ? area.Top + (area.Height - window.ActualHeight) / 2
                    : area.Top + 20;
            };

            var timer = new DispatcherTimer { Interval = ShowFor };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                window.Close();
            };

            window.Show();
            timer.Start();
        }
    }
}
