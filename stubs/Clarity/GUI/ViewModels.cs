// Stand-in for the maker's Torritix.GUI view model library: a row of the system details and the update view
// model's interface.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Torritix.Asimov.Update;
using Torritix.GUI.Core;
using Torritix.GUI.Core.Constants;

namespace Torritix.GUI.ViewModels
{
    public sealed class SystemDetailsEntryItem
    {
        public string ComponentType { get; set; }

        public string Display { get; set; }

        public string Version { get; set; }

        public string Device { get; set; }

        public string HardwareID { get; set; }

        public string ServiceTag { get; set; }

        public string PackageFamilyName { get; set; }

        public string ExtensionID { get; set; }

        public string SoftwareComponentClassID { get; set; }
    }
}

namespace Torritix.GUI.ViewModels.Interface
{
    public interface IUpdateViewModel
    {
        ActivityState Activity { get; set; }

        List<TorritixUpdatePackageInfo> UpdatesFromService { get; set; }

        GUIUpdateProcessState State { get; set; }

        UpdateResult UpdateResult { get; set; }

        ObservableCollection<ComponentInfo> AvailableUpdates { get; }

        ICommand CheckForUpdatesCommand { get; }

        ICommand SystemRestartCommand { get; }

        UpdateFilterCriteria GetFilterCriteria();

        List<ComponentInfo> MapComponentInfoList(List<TorritixUpdatePackageInfo> updates);

        void DetermineUpdates_Complete(List<ComponentInfo> updates, bool success, Exception error);
    }
}
