/*
 * Carries out the action a user picks on an update toast. Setting CommandId runs ExecuteCommand,
 * which dispatches on the command string to download, install, restart or window-showing flows and
 * records ToastResult. Download and Install first check whether the main window is visible and, if
 * so, only show details. Otherwise they call GetApplicableUpdates, which scans through the update
 * client, pushes results into the shared UpdateViewModel, and fills _availableUpdates, UpdateCount
 * and isBiosUpdateAvailable from the updates that view lists. CanCreateToast runs the same scan to
 * decide whether a toast should be created. Install may also signal the scheduler to retry when
 * applying fails.
 */
using Torritix.App.Core.ServiceAccessor;
using Torritix.App.Core.Utilities;
using Torritix.Asimov.ServiceShell.Configuration;
using Torritix.Asimov.UpdateClient;
using Torritix.Asimov.UserSettings.Configuration;
using Torritix.Asimov.WindowsManagement;
using Torritix.RALTARIO.ViewModels.Base;
using Torritix.RALTARIO.ViewModels.Extensions;
using Torritix.RALTARIO.ViewModels.Interface;
using Torritix.GUI.Core;
using Torritix.GUI.Core.Constants;
using Torritix.GUI.Core.Interop;
using Torritix.GUI.ViewModels.Interface;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Asimov = Torritix.Asimov;

namespace Torritix.RALTARIO.ViewModels.Concrete
{
    /// <summary>
    /// Toast result view model.
    /// </summary>
    public sealed class ToastResultViewModel : Clarity.MVVM.ViewModel, IToastResultViewModel, INotifyPropertyChanged
    {
        #region Private Members

        private static readonly Asimov.Logger.ILog _logger = Asimov.Logger.LogManager.GetLogger(typeof(ToastResultViewModel));

        /// <summary>
        /// Toast Command ID.
        /// </summary>
        private string _commandId = string.Empty;

        /// <summary>
        /// A value of null means the last scan threw. An empty list means the scan returned nothing
        /// usable, so callers test for null before using the count.
        /// </summary>
        private List<Asimov.Update.TorritixUpdatePackageInfo> _availableUpdates;

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets the name of the toast.
        /// </summary>
        /// <value>
        /// The name of the toast.
        /// </value>
        public string ToastName { get; set; }

        /// <summary>
        /// Gets or sets the command identifier.
        /// </summary>
        /// <value>
        /// The command identifier.
        /// </value> 
        public string CommandId
        {
            get
            {
                return _commandId;
            }
            set
            {
                // The command runs synchronously inside the setter, so assigning the same id twice
                // runs it twice.
                _commandId = value;
                // Execute toast command.
                ExecuteCommand();
            }
        }

        /// <summary>
        /// Gets the update count.
        /// </summary>
        public int UpdateCount { get; private set; }

        /// <summary>
        /// Gets the toast result.
        /// </summary>
        public bool ToastResult { get; private set; }

        
        /// <summary>
        /// Gets or sets the bool to check if a BIOS update is available.
        /// </summary>
        public bool isBiosUpdateAvailable { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Toast command.
        /// </summary>
        private void ExecuteCommand()
        {
            // Any exception from a command is logged and swallowed here, and ToastResult keeps
            // whatever the command set before failing.
            try
            {
                switch (CommandId)
                {
                    case "Download":
                        Download();
                        break;
                    case "ViewDetail":
                        ViewDetails();
                        break;
                    case "Install":
                        Install();
                        break;
                    case "Restart":
                        Restart();
                        break;
                    case "ShowGUIRestart":
                        ShowGUIRestart();
                        break;
                    case "ShowUpdatesAppliedGUI":
                        ShowUpdatesAppliedGUI();
                        break;
                    case "AppLaunch":
                        LaunchApp();
                        break;
                    // Dismiss-type commands do no work and only mark the result true.
                    case "RemindLater":
                    case "OK":
                    case "Close":
                        ToastResult = true;
                        break;
                    // Unknown ids do nothing and leave ToastResult unchanged.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Error occurred.", ex);
            }
        }

        /// <summary>
        /// Checks whether the View Details is the only option.
        /// </summary>
        /// <returns>True only if the View Details flow is the only available option.</returns>
        private bool ShouldViewDetails()
        {
            // Returns true only when a MainWindow instance exists and is visible. In that case
            // Download and Install show details instead of acting in the background.
            var mainWindow = App.Current.MainWindow as MainWindow;
            return mainWindow != null && mainWindow.IsVisible == true;
        }

        /// <summary>
        /// Determines the updates and downloads them.
        /// </summary>
        public void Download()
        {
            try
            {
                // Set before the work starts, so the result stays true even when the flow below
                // fails and is caught.
                ToastResult = true;
                // Dispatcher.Invoke runs the whole flow synchronously on the UI thread, so the
                // blocking .Result calls inside hold that thread until the client call ends.
                App.Current.Dispatcher.Invoke(() =>
                {
                    if (ShouldViewDetails())
                    {
                        ViewDetails();
                        return;
                    }

                    GetApplicableUpdates();

                    // This is null only after a caught scan failure; an empty list still goes to
                    // the download call.
                    if (_availableUpdates != null)
                    {
                        // A newly constructed CancellationToken can never be cancelled, so the
                        // download runs to completion or failure.
                        CancellationToken downloadUpdateCancelToken = new CancellationToken();
                        Asimov.Update.UpdatesDownloadResult downloadResult = null;
                        Progress<Asimov.Update.OperationProgress> downloadUpdateProgress = new Progress<Asimov.Update.OperationProgress>();

                        downloadUpdateProgress.ProgressChanged += (sender, status) =>
                        {
                            // Completion is a fraction, so 0.25 is logged as 25.
                            _logger.Info("Download completion : " + (status.Completion * 100));
                        };

                        InstanceHandler updateClientHandler = new InstanceHandler(App.ApplicationInfo);
                        updateClientHandler.ExecuteClient(client =>
                        {
                            downloadResult = client.DownloadUpdatesAsync(_availableUpdates, downloadUpdateCancelToken, downloadUpdateProgress, null).Result;
                        });

                        // This message depends only on the client call returning without throwing.
                        _logger.Info("Updates are successfully downloaded");
                        App.Current.CanShowMainWindow = false;
                    }
                });
            }
            catch (Exception ex)
            {
                _logger.Error("Error Occurred.", ex);
            }
        }

        /// <summary>
        /// Gets the list of available update (filtered by user preferences).
        /// </summary>
        public void GetApplicableUpdates()
        {
            try
            {
                // Like the download token, this one can never be cancelled.
                CancellationToken determineUpdateCancelToken = new CancellationToken();
                // The scan uses the shared UpdateViewModel both for the user's filter criteria and
                // as the place where results are stored, so the main window sees these results.
                IUpdateViewModel updateView = App.Current.ViewModelLocator.UpdateViewModel;
                Asimov.Update.ExtendedApplicableUpdatesData applicableUpdates = null;
                Progress<Asimov.Update.OperationProgress> determineUpdateProgress = new Progress<Asimov.Update.OperationProgress>();

                determineUpdateProgress.ProgressChanged += (sender, status) =>
                {
                    _logger.Info("Stage : " + status.Stage + " Completion " + (status.Completion * 100));
                };

                InstanceHandler updateClientHandler = new InstanceHandler(App.ApplicationInfo);
                updateClientHandler.ExecuteClient(client =>
                    {
                        applicableUpdates = client.GetApplicableUpdatesDataAsync(determineUpdateCancelToken, determineUpdateProgress, updateView.GetFilterCriteria(), null).Result;
                    });

                ScanUtil.LogExtendedScanResults(applicableUpdates);
                List<Asimov.Update.TorritixUpdatePackageInfo> filteredUpdates = new List<Asimov.Update.TorritixUpdatePackageInfo>();

                // When the scan returns null or no update list, filteredUpdates stays empty,
                // giving _availableUpdates an empty list and UpdateCount 0.
                if ((applicableUpdates != null) && (applicableUpdates.PdkUpdates != null))
                {
                    updateView.Activity = ActivityState.DetermineUpdates;
                    updateView.UpdatesFromService = applicableUpdates.PdkUpdates;
                    // The view model must process the mapped updates here before AvailableUpdates
                    // is read below, since the kept list is taken from what the view now lists.
                    updateView.DetermineUpdates_Complete(updateView.MapComponentInfoList(applicableUpdates.PdkUpdates), true, null);

                    updateView.AvailableUpdates.ToComponentInfo(true).ForEach(update =>
                    {
                        // Each update the view lists is matched back to the service package by
                        // identifier text, for example "42" against an Identifier whose ToString
                        // is "42". List.Find returns null when nothing matches. A null entry makes
                        // the BIOS check below throw, and the catch then sets _availableUpdates to
                        // null.
                        filteredUpdates.Add(applicableUpdates.PdkUpdates.Find(serviceUpdate => update.SoftwareComponent.Identifier == serviceUpdate.Identifier.ToString()));
                    });
                }

                _availableUpdates = filteredUpdates;
                UpdateCount = _availableUpdates.Count();
                // This is true when at least one kept update has the Bios component type.
                isBiosUpdateAvailable = _availableUpdates.Any(update => update.ComponentType == Asimov.Update.ComponentType.Bios);
            }
            catch (Exception ex)
            {
                _logger.Error("Error Occurred.", ex);
                // Setting null separates a failed scan from one that found nothing.
                _availableUpdates = null;
            }
        }

        /// <summary>
        /// Views the details.
        /// </summary>
        private void ViewDetails()
        {
            // Fetched outside the try so the catch can reset its state.
            IUpdateViewModel updateView = App.Current.ViewModelLocator.UpdateViewModel;
            try
            {
                App.Current.CanShowMainWindow = true;

                App.Current.Dispatcher.Invoke(() =>
                {
                    //show the update viewer if user clicks on the toast
                    // true to show the window.
                    if ((App.Current.MainWindow != null) && (App.Current.MainWindow is MainWindow))
                    {
                        _logger.Info("Main Window  : Not null");
                        // check visual state to see if updateviewmodel state values are the most updated
                        GUIVisualState currentVisualState = (GUIVisualState)Enum.Parse(typeof(GUIVisualState), updateView.State.ToString());
                        // States at or after Values_Partially_Updated in enum order count as
                        // current. Earlier states trigger a fresh update check so the window does
                        // not show outdated values.
                        if (currentVisualState >= GUIVisualState.Values_Partially_Updated)
                        {
                            _logger.Info("Current visual state " + currentVisualState.ToString() + " is updated state than toast.");
                        }
                        else
                        {
                            _logger.Info("Current visual state " + currentVisualState.ToString() + " is not valid for toast.");
                            App.Current.ViewModelLocator.UpdateViewModel.CheckForUpdatesCommand.Execute(null);
                        }
                    }
                    else
                    {
                        // With no main window, the splash is shown and a window is created. The
                        // update check then waits for the window's Loaded event.
                        App.Current.DisplaySplash();

                        // create the MainWindow instance on the correct UI thread and make sure this
                        // application main window is assigned correctly.
                        App.Current.MainWindow = new MainWindow();
                        App.Current.MainWindow.Loaded += MainWindowLoaded;
                    }
                });
                
                // Runs after Invoke returns, so a window created above already exists and can be
                // shown.
                ShowMainWindow();

                // Detail flows report false, while download, install, restart and dismiss commands
                // report true.
                ToastResult = false;
             }
            catch (Exception ex)
            {
                _logger.Error("Error Occurred", ex);
                updateView.Activity = ActivityState.InitizalizeApp;
                updateView.State = GUIUpdateProcessState.Cancelled;
                App.Current.CanShowMainWindow = true;
            }
        }

        /// <summary>
        /// Handle Window Loaded.
        /// </summary>
        /// <param name="sender">Window which has been Loaded.</param>
        /// <param name="arguments">Window loaded arguments.</param>
        private void MainWindowLoaded(object sender, RoutedEventArgs arguments)
        {
            // Unsubscribing first makes the update check run once, even if Loaded is raised again
            // later.
            App.Current.MainWindow.Loaded -= MainWindowLoaded;
            App.Current.ViewModelLocator.UpdateViewModel.CheckForUpdatesCommand.Execute(null);
        }

        /// <summary>
        /// Determines the updates and installs them.
        /// </summary>
        public void Install()
        {
            try
            {
                // Set before the work starts, so the result stays true even when the flow fails
                // and is caught.
                ToastResult = true;
                _logger.Info("Toast Command Status : Installing Updates");
                App.Current.Dispatcher.Invoke(() =>
                 {
                     if (ShouldViewDetails())
                     {
                         ViewDetails();
                         return;
                     }

                     GetApplicableUpdates();

                     if (_availableUpdates != null)
                     {
                         CancellationToken installUpdateCancelToken = new CancellationToken();
                         Asimov.Update.ExtendedUpdatesApplyResult applyResult = null;
                         Progress<Asimov.Update.OperationProgress> installUpdateProgress = new Progress<Asimov.Update.OperationProgress>();

                         installUpdateProgress.ProgressChanged += (sender, status) =>
                         {
                             _logger.Info("Stage : " + status.Stage);
                         };
                         // No reboot is requested from here; a restart goes through the separate
                         // Restart command.
                         bool autoReboot = false;
                         InstanceHandler updateClientHandler = new InstanceHandler(App.ApplicationInfo);
                         updateClientHandler.ExecuteClient(client =>
                         {
                             // In toast automation mode with restart deferral, the apply call is
                             // marked as a scheduled action through the extra info dictionary.
                             // Every other case uses the short overload.
                             if ((Settings.Schedule.AutomationMode == Constants.AutomationModes.Toast) && (bool)Settings.Schedule.SystemRestartDeferral)
                             {
                                 Dictionary<string, object> addInfo = new Dictionary<string, object>();
                                 addInfo.Add("IS_SCHEDULED_ACTION", true);
                                 applyResult = client.ApplyUpdatesAsync(_availableUpdates, installUpdateCancelToken, autoReboot, installUpdateProgress, null, null, addInfo).Result;
                             }
                             else
                             {
                                 applyResult = client.ApplyUpdatesAsync(_availableUpdates, installUpdateCancelToken, autoReboot, installUpdateProgress).Result;
                             }
                         });
                         // As with download, this message depends only on the call not throwing.
                         _logger.Info("Updates are successfully Installed");
                         App.Current.CanShowMainWindow = false;

                         // Results are checked only when scheduler retry is enabled and the apply
                         // call returned a result.
                         if ((bool)Settings.Schedule.SchedulerRetryEnabled && applyResult != null)
                         {
                             // One component that is not installed is enough: with five results
                             // and one failure, installFailure is true.
                             bool installFailure = applyResult.UpdateComponentApplyResultList.Any(result =>
                             {
                                 Asimov.Update.ApplyResultCodeUnit code = new Asimov.Update.ApplyResultCodeUnit(result.Code);
                                 return !code.IsPackageInstalled;
                             });

                             if (installFailure)
                             {
                                 // These flags on ServiceCfg.UpdateScheduler ask the scheduler to
                                 // retry, together with a reason text.
                                 ServiceCfg.UpdateScheduler.NotificationInstallRetryRequested = true;
                                 ServiceCfg.UpdateScheduler.NotificationInstallFailureReason = "InstallButton: partial or full apply failure";
                                 _logger.Warn("[RETRY] Install button apply had failures; signaling scheduler for retry.");
                             }
                         }
                     }
                 });
            }
            catch (Exception ex)
            {
                _logger.Error("Error Occurred.", ex);
                // Cancellation does not request a retry. Any other exception records its type
                // name, for example "InstallButton: InvalidOperationException".
                if ((bool)Settings.Schedule.SchedulerRetryEnabled && !(ex is OperationCanceledException))
                {
                    ServiceCfg.UpdateScheduler.NotificationInstallRetryRequested = true;
                    ServiceCfg.UpdateScheduler.NotificationInstallFailureReason = "InstallButton: " + ex.GetType().Name;
                }
            }
        }

        /// <summary>
        /// Restart system.
        /// </summary>
        private void Restart()
        {
            var monitor = Asimov.Configuration.StateMonitorFactory.CreateClientInstance();
            // No reboot happens unless the service state reports that one is needed. ToastResult
            // is true on both paths.
            if (!Asimov.Configuration.ServiceStateMonitor.IsRebootNeeded(monitor.CurrentServiceState))
            {
                _logger.Info($"Restart of system is requested but current service state is {monitor.CurrentServiceState}. Not rebooting the system");
                ToastResult = true;
                return;
            }
            
            _logger.Info("Restarting system via toast.");
            ToastResult = true;
            // The restart itself is carried out by the shared UpdateViewModel's command.
            App.Current.ViewModelLocator.UpdateViewModel.SystemRestartCommand.Execute(null);
        }
        /// <summary>
        /// Is called when a logged on user launches the update GUI via toast notification to display completion of updates by the elevated system app
        /// </summary>
        private void ShowGUIRestart()
        {
            var updateView = App.Current.ViewModelLocator.UpdateViewModel;
            // Unlike ViewDetails, this flow never starts an update check. An existing window keeps
            // its state, and without one only the view model state is set.
            App.Current.CanShowMainWindow = true;
            App.Current.Dispatcher.Invoke(() =>
            {
                //show the update viewer if user clicks on the toast 
                //true to show the window.
                if ((App.Current.MainWindow != null) && (App.Current.MainWindow is MainWindow))
                {
                    GUIVisualState currentVisualState = (GUIVisualState)Enum.Parse(typeof(GUIVisualState), updateView.State.ToString());
                    if (currentVisualState == GUIVisualState.Updates_Completed_Awaiting_Restart)
                    {
                        //intentional no-op
                        _logger.Info("GUI already updated.");
                    }
                }
                else
                {
                    updateView.State = GUIUpdateProcessState.RestartRequired;
                    // The results here are all zeros and true, which is the only difference from
                    // ShowUpdatesAppliedGUI, which passes false.
                    updateView.UpdateResult = new UpdateResult(0, 0, 0, true, 0);
                }
            });

            ShowMainWindow();
            ToastResult = false;
        }
        /// <summary>
        /// Is called when a logged on user launches the update GUI via toast notification to display completion of updates by the elevated gui-less RestartOnly modality
        /// (Different from "ShowGUIRestart" because of the "Updates_Applied_Successfully")
        /// </summary>
        private void ShowUpdatesAppliedGUI()
        {
            var updateView = App.Current.ViewModelLocator.UpdateViewModel;
            App.Current.CanShowMainWindow = true;
            App.Current.Dispatcher.Invoke(() =>
            {
                //show the update viewer if user clicks on the toast 
                //true to show the window.
                if ((App.Current.MainWindow != null) && (App.Current.MainWindow is MainWindow))
                {
                    GUIVisualState currentVisualState = (GUIVisualState)Enum.Parse(typeof(GUIVisualState), updateView.State.ToString());
                    if (currentVisualState == GUIVisualState.Updates_Applied_Successfully)
                    {
                        //intentional no-op
                        _logger.Info("GUI already updated.");
                    }
                }
                else
                {
                    // This sets the view model directly to the applied state without creating a
                    // window. ShowMainWindow below then shows a window only if one already exists.
                    updateView.State = GUIUpdateProcessState.Updates_Applied_Successfully;
                    updateView.UpdateResult = new UpdateResult(0, 0, 0, false, 0);
                }
             });

            ShowMainWindow();
            ToastResult = false;
        }
        /// <summary>
        /// Shows and focus main window
        /// </summary>
        private void ShowMainWindow()
        {
            // Does nothing when no MainWindow instance exists. Otherwise it restores, activates
            // and shows the window, then asks Win32 to bring its handle to the foreground.
            App.Current.Dispatcher.Invoke(() =>
            {
                //show the update viewer if user clicks on the toast 
                //true to show the window.
                if ((App.Current.MainWindow != null) && (App.Current.MainWindow is MainWindow))
                {
                    _logger.Info("Main Window  : Not null");
                    App.Current.MainWindow.Topmost = true;
                    App.Current.MainWindow.WindowState = WindowState.Normal;
                    App.Current.MainWindow.Activate();
                    App.Current.MainWindow.Show();
                    // WindowInteropHelper supplies the native window handle that
                    // SetForegroundWindow needs.
                    WinApi.SetForegroundWindow(new WindowInteropHelper(App.Current.MainWindow).Handle);
                }
            });
        }
        /// <summary>
        /// Launches the update GUI.(This can be due to Alert notification action button OR Alert notification click)
        /// </summary>
        private void LaunchApp()
        {
            // ToastResult is not set here, so it keeps its earlier value.
            App.Current.CanShowMainWindow = true;
            ShowMainWindow();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Checks if the toast can be created.
        /// </summary>
        /// <returns>True if updates are available else false</returns>
        public bool CanCreateToast()
        {
            try
            {
                // This runs the same scan as the toast actions, so its results also reach the
                // shared UpdateViewModel.
                GetApplicableUpdates();
                if (_availableUpdates != null)
                {
                    // False is returned for a failed scan (null list), an empty result, or any
                    // exception.
                    if (UpdateCount > 0)
                    {
                        return true;
                    }
                    else
                    {
                        _logger.Info("Cannot find any available update.");
                        return false;
                    }
                }
                else
                {
                    _logger.Info("Available update is null.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Error Occurred.", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns information to create the custom notification.
        /// </summary>
        /// <returns></returns>
        public Asimov.Update.CustomNotificationXML GetCustomNotificationDetails()
        {
            try
            {
                Asimov.Update.CustomNotificationXML customNotification = new Asimov.Update.CustomNotificationXML();
                InstanceHandler updateClientHandler = new InstanceHandler(App.ApplicationInfo);
                // The newly created object is returned unless the client callback replaces it. Any
                // exception returns null instead.
                updateClientHandler.ExecuteClient(client =>
                {
                    customNotification = client.GetCustomNotificationDetails();
                });

                return customNotification;
            }
            catch (Exception ex)
            {
                _logger.Error("Error Occurred.", ex);
                return null;
            }
        }
        #endregion
    }
}
