/*
 * Builds the system details list by asking the update client for an inventory scan and turning the
 * operating system entry and each recognised device kind into a SystemDetailsEntryItem.
 * GetInventoryData runs the scan through an InstanceHandler and sets IsLoading around it. It maps
 * each failure it recognises to a localized text in InventoryScanWarningMessage.
 * UpdateDeviceDetailsInfo fills the fields that every device kind shares, taken from the device's
 * first application entry, and each branch then adds the one identifying field for its kind.
 * DetailListing is emptied at the start and replaced by the built list at the end, including after
 * a caught failure.
 */
using Torritix.App.Core.ServiceAccessor;
using Torritix.App.Core.Utilities;
using Torritix.Asimov.Update;
using Torritix.Asimov.UpdateClient;
using Torritix.Asimov.WindowsManagement;
using Torritix.RALTARIO.ViewModels.Base;
using Torritix.GUI.Core;
using Torritix.GUI.Core.Constants;
using Torritix.GUI.ViewModels;
using Torritix.GUI.ViewModels.Interface;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;

namespace Torritix.RALTARIO.ViewModels.Concrete
{
    /// <summary>
    /// ViewModel for System Details view.
    /// </summary>
    public sealed class SystemDetailsViewModel : SystemDetailsViewModelBase
    {
        /// <summary>
        /// Gets the inventory data.
        /// </summary>
        public override async void GetInventoryData()
        {
            // Entries added before a failure stay in this list, so a scan that breaks mid-loop
            // still shows the devices handled so far.
            List<SystemDetailsEntryItem> listSystemDetails = new List<SystemDetailsEntryItem>();
            // Empties the current listing before the scan starts, so stale rows are not shown
            // while loading; the listing is replaced, not refilled, at the end.
            DetailListing?.Clear();
            try
            {
                // These holders are set only inside the client callback and stay null when the
                // result is of neither expected type, which leads to the no-inventory branch
                // below.
                InventoryData inventoryData = null;
                OperationResult result = null;
                ExtendedApplicableUpdatesData extendedInventoryData = null;

                InstanceHandler updateClientHandler = new InstanceHandler(App.ApplicationInfo);
                // Cleared again after the scan and once more after the try/catch, because the
                // catch paths skip the first reset.
                IsLoading = true;

                // Scan system for inventory         
                await updateClientHandler.ExecuteClientTask(client => {
                    // Reading Task.Result blocks until the scan ends and wraps any failure in an
                    // AggregateException; that is why there is an AggregateException catch and why
                    // the general catch inspects inner exceptions.
                    result = client.GetInventoryDataAsync(CancellationToken.None, new Progress<Asimov.Update.OperationProgress>()).Result;
                    // Only the extended result type carries auxiliary scan flags; the plain type
                    // carries the inventory itself.
                    if (result is InventoryData resultInvData)
                    {
                        inventoryData = resultInvData;
                    }
                    else if (result is ExtendedApplicableUpdatesData resultExtInvData)
                    {
                        extendedInventoryData = resultExtInvData;
                    }
                });

                IsLoading = false;

                // A remote connection flag is turned into a RemoteDownloadException so that its
                // own catch shows the network error text instead of the no-inventory text.
                if (extendedInventoryData != null && extendedInventoryData.TestAnyAuxiliaryFlags(ExtendedApplicableUpdatesData.AuxiliaryScanCodes.REMOTE_ADD_PACKAGE_CONNECTION_ERROR))
                {
                    throw new RemoteDownloadException();
                }

                // The extended result without the connection flag also lands in the else branch,
                // because it never sets inventoryData.
                if (inventoryData != null && inventoryData.Inventory != null)
                {
                    // OS devices      
                    InventoryOperatingSystem systemOsDev = inventoryData.Inventory.OperatingSystem;
                    if (systemOsDev != null)
                    {
                        SystemDetailsEntryItem osDetail = new SystemDetailsEntryItem();
                        // The display name comes from the operating system model when one is
                        // returned, and falls back to a localized resource when its caption is
                        // missing or blank.
                        Win32_OperatingSystemModel winOsInfo = WindowsManagement.GetOperatingSystemModel();

                        String display = winOsInfo?.Caption ?? string.Empty;
                        osDetail.ComponentType = App.LoadResource<string>("localSysDetailsOS");

                        if (string.IsNullOrWhiteSpace(systemOsDev.SpVersion))
                        {
                            osDetail.Version = systemOsDev.Version ?? "";
                        }
                        else
                        {
                            // For example, Version "6.1" with SpVersion "1" gives "6.1(SP 1)".
                            osDetail.Version = systemOsDev.Version + "(SP " + systemOsDev.SpVersion + ")";
                        }

                        if (string.IsNullOrWhiteSpace(display))
                        {
                            display = App.LoadResource<string>("localMicrosoftWindows");
                        }

                        // For example, caption "X" and architecture "x64" give "X (x64)".
                        osDetail.Display = string.Format("{0} ({1})", display, systemOsDev.Architecture);
                        listSystemDetails.Add(osDetail);
                    }

                    // Find the PCI devices
                    foreach (InventoryDevice device in inventoryData.Inventory.DeviceList)
                    {
                        // Each device takes the first branch whose type matches, and continue
                        // skips the remaining checks; a device of any other kind is left out of
                        // the list.
                        if (device is InventoryPciDevice pciDevice)
                        {
                            SystemDetailsEntryItem systemPciDevice;
                            UpdateDeviceDetailsInfo(pciDevice, out systemPciDevice);
                            systemPciDevice.Device = pciDevice.DeviceId;
                            listSystemDetails.Add(systemPciDevice);
                            continue;
                        }
                        if (device is InventoryAcpiPnpDevice acpiPnpDevice)
                        {
                            SystemDetailsEntryItem systemAcpiPnpDevice;
                            UpdateDeviceDetailsInfo(acpiPnpDevice, out systemAcpiPnpDevice);
                            systemAcpiPnpDevice.HardwareID = acpiPnpDevice.HardwareId;
                            listSystemDetails.Add(systemAcpiPnpDevice);
                            continue;
                        }
                        if (device is InventoryComponentDevice componentDevice)
                        {
                            SystemDetailsEntryItem systemComponentDevice;
                            UpdateDeviceDetailsInfo(componentDevice, out systemComponentDevice);
                            systemComponentDevice.ServiceTag = componentDevice.ServiceTag;
                            listSystemDetails.Add(systemComponentDevice);
                            continue;
                        }
                        if (device is InventoryApplicationComponentDevice packageDevice)
                        {
                            SystemDetailsEntryItem systemPackageDevice;
                            UpdateDeviceDetailsInfo(packageDevice, out systemPackageDevice);
                            systemPackageDevice.PackageFamilyName = packageDevice.PackageFamilyName;
                            listSystemDetails.Add(systemPackageDevice);
                            continue;
                        }
                        if (device is InventoryExtensionDevice extensionDevice)
                        {
                            SystemDetailsEntryItem systemExtensionDevice;
                            UpdateDeviceDetailsInfo(extensionDevice, out systemExtensionDevice);
                            systemExtensionDevice.ExtensionID = extensionDevice.ExtensionID;
                            listSystemDetails.Add(systemExtensionDevice);
                            continue;
                        }
                        if (device is InventorySoftwareComponentDevice softwareComponentDevice)
                        {
                            SystemDetailsEntryItem systemSoftwareComponentDevice;
                            UpdateDeviceDetailsInfo(softwareComponentDevice, out systemSoftwareComponentDevice);
                            systemSoftwareComponentDevice.SoftwareComponentClassID = softwareComponentDevice.SoftwareComponentClassID;
                            listSystemDetails.Add(systemSoftwareComponentDevice);
                            continue;
                        }
                    }
                }
                else
                {
                    // Only this branch names catalog support in the warning; the catch blocks use
                    // service, network or cancellation texts.
                    _logger.Error("Unable to retrieve system inventory information");
                    InventoryScanWarningMessage = App.LoadResource<string>("localScanSystemNotSupportedByAvailableCatalogs");
                }
            }
            catch (ServiceBusyException ex)
            {
                _logger.Error(ex.Message, ex);
                InventoryScanWarningMessage = App.LoadResource<string>("localInventoryCollectorServiceBusyWarning");
            }
            catch (RemoteDownloadException ex)
            {
                _logger.Error(ex.Message, ex);
                InventoryScanWarningMessage = App.LoadResource<string>("localNetworkConnectionErrorMessage");
            }
            catch (OperationCanceledException ex)
            {
                _logger.Error(ex.Message, ex);
                InventoryScanWarningMessage = App.LoadResource<string>("localCancelling");
            }
            catch (Asimov.FrameworkCore.ServiceBlockedException ex)
            {
                // A blocked service shows the same busy text as a busy one.
                _logger.Error(ex.Message, ex);
                InventoryScanWarningMessage = App.LoadResource<string>("localInventoryCollectorServiceBusyWarning");
            }
            catch (AggregateException ex)
            {
                // A cancellation inside the aggregate is logged as information, not as an error,
                // and gets its own text.
                if (ex.InnerException is UpdateOperationCancellationException)
                {
                    InventoryScanWarningMessage = App.LoadResource<string>("localOperationCancelledInfo");
                    _logger.Info("Service operation has been canceled. Service is available now.");
                }
                else
                {
                    InventoryScanWarningMessage = App.LoadResource<string>("localProblemCheckingOperationProgressWarning");
                    _logger.Error("Error occurred while checking if the service operation has completed.", ex);
                    _logger.Warn("Exiting checking for service busy state.");
                }
            }
            catch (Exception ex)
            {
                // The helpers below fill error with a message when they match. The final fallback
                // logs whatever error holds at that point.
                string error = string.Empty;
                if (ex.InnerException != null)
                {
                    // The checks run in this order: busy, remote download, cancellation, then
                    // blocked service. The first match picks the warning text.
                    if (ServiceBusyException.IsServiceBusyException(ex, out error))
                    {
                        _logger.Error(error, ex);
                        InventoryScanWarningMessage = App.LoadResource<string>("localInventoryCollectorServiceBusyWarning");
                    }
                    else if (RemoteDownloadException.IsRemoteDownloadException(ex, out error))
                    {
                        _logger.Error(error, ex);
                        InventoryScanWarningMessage = App.LoadResource<string>("localNetworkConnectionErrorMessage");
                    }
                    else if (ExceptionUtility.CheckExceptionType<OperationCanceledException>(ex, out error))
                    {
                        _logger.Error(error, ex);
                        InventoryScanWarningMessage = App.LoadResource<string>("localCancelling");
                    }
                    else if (Asimov.FrameworkCore.ServiceBlockedException.IsExceptionServiceInit(ex))
                    {
                        _logger.Error(ex.Message, ex);
                        InventoryScanWarningMessage = App.LoadResource<string>("localInventoryCollectorServiceBusyWarning");
                    }
                    else
                    {
                        _logger.Error(error, ex);
                        InventoryScanWarningMessage = App.LoadResource<string>("localSysDetailsNoInventory");
                    }
                }
                else
                {
                    // Without an inner exception the failure is logged and shown with the same
                    // no-inventory warning as an unrecognised wrapped failure.
                    _logger.Error(ex.Message, ex);
                    InventoryScanWarningMessage = App.LoadResource<string>("localSysDetailsNoInventory");
                }
            }

            // Needed for the catch paths, which never reach the earlier reset.
            IsLoading = false;
            // A new list object is assigned rather than the old one refilled.
            DetailListing = listSystemDetails;
        }

        /// <summary>
        /// Every field except ComponentType is read from the first application entry. If a device
        /// has no application entry, First throws, and GetInventoryData ends in its general catch
        /// with the no-inventory text, keeping the entries already added.
        /// </summary>
        private static void UpdateDeviceDetailsInfo(InventoryDevice inventoryDevice, out SystemDetailsEntryItem deviceDetails)
        {
            deviceDetails = new SystemDetailsEntryItem();
            string type = inventoryDevice.Application.First().ComponentType.ToString();
            // The resource key is "localSysDetails" plus the component type name. For example,
            // type Bios looks up "localSysDetailsBios", and if no resource is found the raw type
            // name is shown.
            var val = App.Current.TryFindResource("localSysDetails" + type);
            if (val != null)
            {
                type = (string)val;
            }
            deviceDetails.ComponentType = type;
            // A package version of "0" falls back to the application version. For example,
            // PackageVersion "0" and Version "1.2" give "1.2", while PackageVersion "3.0" gives
            // "3.0".
            deviceDetails.Version = inventoryDevice.Application.First().PackageVersion == "0" ? inventoryDevice.Application.First().Version : inventoryDevice.Application.First().PackageVersion;
            deviceDetails.Display = inventoryDevice.Description;
        }
    }
}
