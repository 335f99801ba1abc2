using System.Windows.Controls;
using PH.Common.Integration.Launcher;

namespace SpecialOrders_Calnetec.Classes;

/// <summary>
/// Tells the launcher this app is called Calnetec and is active; it supplies no settings screen or view
/// model.
/// </summary>
public class CalnetecLauncherSettings : IApplicationSettings
{
    public string Name => "Calnetec";
    public bool IsActive { get; set; } = true;
    public object SettingsUserControl => null;
    public object SettingsViewModel => null;
}
