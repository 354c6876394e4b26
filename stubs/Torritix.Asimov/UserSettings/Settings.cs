// Stand-in for the maker's Asimov user settings: each setting is a name=value line of the file "settings" of
// the update service's data folder, with a plain default where the name is absent.
using System;

namespace Torritix.Asimov.UserSettings.Configuration
{
    public static class Constants
    {
        public enum AutomationModes
        {
            Manual,
            Toast
        }
    }

    public static class Settings
    {
        public static ScheduleSettings Schedule { get; } = new ScheduleSettings();

        public static GeneralSettings General { get; } = new GeneralSettings();
    }

    public sealed class ScheduleSettings
    {
        public Constants.AutomationModes AutomationMode
        {
            get { return (Constants.AutomationModes)Enum.Parse(typeof(Constants.AutomationModes), ServiceData.ReadSetting("AutomationMode", "Manual"), true); }
        }

        public bool SystemRestartDeferral
        {
            get { return bool.Parse(ServiceData.ReadSetting("SystemRestartDeferral", "false")); }
        }

        public bool SchedulerRetryEnabled
        {
            get { return bool.Parse(ServiceData.ReadSetting("SchedulerRetryEnabled", "false")); }
        }
    }

    public sealed class GeneralSettings
    {
        /// <summary>
        /// Updates released within this many days are left out of a scan.
        /// </summary>
        public string ExcludeUpdatesFromLastNDays
        {
            get { return ServiceData.ReadSetting("ExcludeUpdatesFromLastNDays", "0"); }
        }
    }
}
