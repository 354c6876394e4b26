// Stand-in for the maker's Torritix.GUI.Core library: the update process states, results and component
// information that the GUI shows, and small Windows helpers.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;

namespace Torritix.GUI.Core
{
    public enum GUIUpdateProcessState
    {
        Initial,
        Cancelled,
        Error,
        Checking_For_Updates,
        Updates_Available,
        No_Updates_Available,
        Updates_Applied_Successfully,
        RestartRequired
    }

    public sealed class UpdateResult
    {
        public UpdateResult(int installedCount, int failedCount, int cancelledCount, bool restartRequired, int errorCode)
        {
            InstalledCount = installedCount;
            FailedCount = failedCount;
            CancelledCount = cancelledCount;
            RestartRequired = restartRequired;
            ErrorCode = errorCode;
        }

        public int InstalledCount { get; }

        public int FailedCount { get; }

        public int CancelledCount { get; }

        public bool RestartRequired { get; }

        public int ErrorCode { get; }
    }

    /// <summary>
    /// An update as the GUI lists it.
    /// </summary>
    public sealed class ComponentInfo
    {
        public SoftwareComponent SoftwareComponent { get; set; }

        public bool IsSelected { get; set; }
    }

    public sealed class SoftwareComponent
    {
        public string Identifier { get; set; }

        public string Name { get; set; }
    }
}

namespace Torritix.GUI.Core.Constants
{
    /// <summary>
    /// Every GUIUpdateProcessState name, in the order of their progress: from Values_Partially_Updated on, the
    /// view shows the values of a scan or an install.
    /// </summary>
    public enum GUIVisualState
    {
        Initial,
        Cancelled,
        Error,
        Checking_For_Updates,
        Values_Partially_Updated,
        Updates_Available,
        No_Updates_Available,
        Updates_Applied_Successfully,
        RestartRequired,
        Updates_Completed_Awaiting_Restart
    }

    public enum ActivityState
    {
        InitizalizeApp,
        DetermineUpdates
    }
}

namespace Torritix.GUI.Core.Interop
{
    public static class WinApi
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}

namespace Torritix.GUI.Core.Windows
{
    public static class DesignerMode
    {
        public static bool IsEnabled
        {
            get { return DesignerProperties.GetIsInDesignMode(new DependencyObject()); }
        }
    }
}
