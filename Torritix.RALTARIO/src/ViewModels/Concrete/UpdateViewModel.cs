/*
 * Runs the update check for the GUI and holds its outcome. CheckForUpdatesCommand marks the check
 * as running and asks the update service for applicable packages on a pool thread. It keeps the
 * packages in UpdatesFromService and hands them, mapped to selected ComponentInfo rows, to
 * DetermineUpdates_Complete. That method refills AvailableUpdates and sets State to
 * Updates_Available or No_Updates_Available, or to Error for any failure caught in
 * CheckForUpdates. SystemRestartCommand asks the service to restart the system and only logs a
 * failure.
 */
using Torritix.App.Core.ServiceAccessor;
using Torritix.App.Core.Utilities;
using Torritix.Asimov.Update;
using Torritix.Asimov.UserSettings.Configuration;
using Torritix.Clarity.MVVM;
using Torritix.GUI.Core;
using Torritix.GUI.Core.Constants;
using Torritix.GUI.ViewModels.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;

namespace Torritix.RALTARIO.ViewModels.Concrete
{
    /// <summary>
    /// Update view model: the updates that the service finds and the state of the update process.
    /// </summary>
    public sealed class UpdateViewModel : ViewModel, IUpdateViewModel
    {
        private static readonly Asimov.Logger.ILog _logger = Asimov.Logger.LogManager.GetLogger(typeof(UpdateViewModel));

        private ActivityState _activity;
        private GUIUpdateProcessState _state;
        private UpdateResult _updateResult;

        public UpdateViewModel()
        {
            // Both commands ignore their parameter.
            CheckForUpdatesCommand = new RelayCommand(parameter => CheckForUpdates());
            SystemRestartCommand = new RelayCommand(parameter => SystemRestart());
        }

        public ActivityState Activity
        {
            get { return _activity; }
            set { SetProperty(ref _activity, value); }
        }

        /// <summary>
        /// The packages of the last scan, as the service returned them.
        /// </summary>
        public List<TorritixUpdatePackageInfo> UpdatesFromService { get; set; }

        public GUIUpdateProcessState State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }

        public UpdateResult UpdateResult
        {
            get { return _updateResult; }
            set { SetProperty(ref _updateResult, value); }
        }

        public ObservableCollection<ComponentInfo> AvailableUpdates { get; } = new ObservableCollection<ComponentInfo>();

        public ICommand CheckForUpdatesCommand { get; }

        public ICommand SystemRestartCommand { get; }

        /// <summary>
        /// Leaves out the updates released within the user's ExcludeUpdatesFromLastNDays.
        /// </summary>
        public UpdateFilterCriteria GetFilterCriteria()
        {
            // Example: the setting "30" gives ExcludeUpdatesFromLastNDays = 30. A value that is
            // not a whole number makes int.Parse throw; inside CheckForUpdates that ends in the
            // catch, with State Error.
            return new UpdateFilterCriteria { ExcludeUpdatesFromLastNDays = int.Parse(Settings.General.ExcludeUpdatesFromLastNDays) };
        }

        /// <summary>
        /// Maps the service's packages to the listed updates, each selected.
        /// </summary>
        public List<ComponentInfo> MapComponentInfoList(List<TorritixUpdatePackageInfo> updates)
        {
            // A null list makes Select throw, which in CheckForUpdates also ends in State Error.
            return updates.Select(update => new ComponentInfo
            {
                IsSelected = true,
                SoftwareComponent = new SoftwareComponent { Identifier = update.Identifier.ToString(), Name = update.Name }
            }).ToList();
        }

        /// <summary>
        /// Lists the updates of a finished scan and sets the state from them.
        /// </summary>
        public void DetermineUpdates_Complete(List<ComponentInfo> updates, bool success, Exception error)
        {
            // Clearing first means a failed check leaves the list empty instead of showing the
            // previous results.
            AvailableUpdates.Clear();
            if (!success)
            {
                _logger.Error("Checking for updates failed.", error);
                State = GUIUpdateProcessState.Error;
                return;
            }
            // updates must not be null when success is true.
            updates.ForEach(AvailableUpdates.Add);
            // Example: three rows give Updates_Available, and zero rows give No_Updates_Available.
            State = AvailableUpdates.Count > 0 ? GUIUpdateProcessState.Updates_Available : GUIUpdateProcessState.No_Updates_Available;
        }

        /// <summary>
        /// An exception leaving this async void method would not reach the command's caller, so the
        /// whole body sits in one try and every failure is reported through
        /// DetermineUpdates_Complete.
        /// </summary>
        private async void CheckForUpdates()
        {
            Activity = ActivityState.DetermineUpdates;
            // Set before the await so the bound view shows the check as running while the service
            // works.
            State = GUIUpdateProcessState.Checking_For_Updates;
            try
            {
                ExtendedApplicableUpdatesData applicableUpdates = null;
                await new InstanceHandler(App.ApplicationInfo).ExecuteClientTask(client =>
                {
                    // .Result blocks only the pool thread that ExecuteClientTask runs this on. A
                    // failed call arrives wrapped in an AggregateException, which the catch below
                    // takes like any other.
                    applicableUpdates = client.GetApplicableUpdatesDataAsync(CancellationToken.None, new Progress<OperationProgress>(), GetFilterCriteria(), null).Result;
                });
                ScanUtil.LogExtendedScanResults(applicableUpdates);
                // Data came back, but a remote package connection error still counts as a failed
                // check.
                if (applicableUpdates.TestAnyAuxiliaryFlags(ExtendedApplicableUpdatesData.AuxiliaryScanCodes.REMOTE_ADD_PACKAGE_CONNECTION_ERROR))
                {
                    throw new RemoteDownloadException();
                }
                // UpdatesFromService keeps the packages as the service returned them;
                // AvailableUpdates holds only the mapped rows.
                UpdatesFromService = applicableUpdates.PdkUpdates;
                DetermineUpdates_Complete(MapComponentInfoList(UpdatesFromService), true, null);
            }
            catch (Exception ex)
            {
                // Passing null is allowed here because the failure branch returns before it
                // touches updates.
                DetermineUpdates_Complete(null, false, ex);
            }
        }

        private void SystemRestart()
        {
            try
            {
                new InstanceHandler(App.ApplicationInfo).ExecuteClient(client => client.RestartSystem());
            }
            catch (Exception ex)
            {
                // A failure is only logged; State and the view stay unchanged.
                _logger.Error("Restarting the system failed.", ex);
            }
        }
    }
}
