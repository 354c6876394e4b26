// Stand-in for the maker's update service client and for the update service behind it (a host program, not
// rebuilt here): every answer is computed from the files of the service's data folder (see ServiceData):
// inventory.xml, catalog.xml, installed (one package identifier a line), settings and state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Asimov.Configuration;
using Torritix.Asimov.Logger;
using Torritix.Asimov.Update;

namespace Torritix.Asimov.UpdateClient
{
    public sealed class UpdateServiceClient
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(UpdateServiceClient));

        /// <summary>
        /// The inventory of inventory.xml; without that file an ExtendedApplicableUpdatesData without
        /// inventory, flagged with a connection error when the catalog can't be read either.
        /// </summary>
        public Task<OperationResult> GetInventoryDataAsync(CancellationToken cancellationToken, IProgress<OperationProgress> progress)
        {
            return Run(cancellationToken, progress, "Inventory", () =>
            {
                Inventory inventory = ServiceData.ReadXml<Inventory>("inventory.xml", "Inventory");
                if (inventory != null)
                {
                    return new InventoryData { Inventory = inventory };
                }
                return (OperationResult)new ExtendedApplicableUpdatesData { AuxiliaryFlags = ReadCatalog() == null ? ExtendedApplicableUpdatesData.AuxiliaryScanCodes.REMOTE_ADD_PACKAGE_CONNECTION_ERROR : ExtendedApplicableUpdatesData.AuxiliaryScanCodes.None };
            });
        }

        /// <summary>
        /// The packages of the catalog that are not installed, less those released within the criteria's last N days.
        /// </summary>
        public Task<ExtendedApplicableUpdatesData> GetApplicableUpdatesDataAsync(CancellationToken cancellationToken, IProgress<OperationProgress> progress, UpdateFilterCriteria filterCriteria, IDictionary<string, object> additionalInfo)
        {
            return Run(cancellationToken, progress, "DetermineUpdates", () =>
            {
                List<TorritixUpdatePackageInfo> catalog = ReadCatalog();
                if (catalog == null)
                {
                    return new ExtendedApplicableUpdatesData { AuxiliaryFlags = ExtendedApplicableUpdatesData.AuxiliaryScanCodes.REMOTE_ADD_PACKAGE_CONNECTION_ERROR };
                }
                string[] installed = ServiceData.ReadLines("installed");
                DateTime newestRelease = DateTime.Today.AddDays(-(filterCriteria?.ExcludeUpdatesFromLastNDays ?? 0));
                return new ExtendedApplicableUpdatesData
                {
                    PdkUpdates = catalog.Where(package => !installed.Contains(package.Identifier.ToString()) && package.ReleaseDate <= newestRelease).ToList()
                };
            });
        }

        /// <summary>
        /// Downloads the packages that the catalog holds; null or unknown packages are not downloaded.
        /// </summary>
        public Task<UpdatesDownloadResult> DownloadUpdatesAsync(List<TorritixUpdatePackageInfo> updates, CancellationToken cancellationToken, IProgress<OperationProgress> progress, IDictionary<string, object> additionalInfo)
        {
            return Run(cancellationToken, progress, "Download", () =>
            {
                List<Guid> catalog = (ReadCatalog() ?? new List<TorritixUpdatePackageInfo>()).Select(package => package.Identifier).ToList();
                return new UpdatesDownloadResult { DownloadedUpdates = updates.Where(update => update != null && catalog.Contains(update.Identifier)).ToList() };
            });
        }

        public Task<ExtendedUpdatesApplyResult> ApplyUpdatesAsync(List<TorritixUpdatePackageInfo> updates, CancellationToken cancellationToken, bool autoReboot, IProgress<OperationProgress> progress)
        {
            return ApplyUpdatesAsync(updates, cancellationToken, autoReboot, progress, null, null, null);
        }

        /// <summary>
        /// Installs the packages (downloaded first unless a download result is given) and records them in the file
        /// "installed"; one result code per package. A package that needs a restart leaves the service waiting for
        /// a reboot, unless autoReboot restarts it at once.
        /// </summary>
        public Task<ExtendedUpdatesApplyResult> ApplyUpdatesAsync(List<TorritixUpdatePackageInfo> updates, CancellationToken cancellationToken, bool autoReboot, IProgress<OperationProgress> progress, IProgress<OperationProgress> downloadProgress, UpdatesDownloadResult downloadResult, IDictionary<string, object> additionalInfo)
        {
            return Run(cancellationToken, progress, "Install", () =>
            {
                if (additionalInfo != null && additionalInfo.ContainsKey("IS_SCHEDULED_ACTION"))
                {
                    _logger.Info("Applying updates as a scheduled action.");
                }
                List<TorritixUpdatePackageInfo> downloaded = (downloadResult ?? DownloadUpdatesAsync(updates, cancellationToken, downloadProgress, additionalInfo).Result).DownloadedUpdates;
                ExtendedUpdatesApplyResult result = new ExtendedUpdatesApplyResult();
                bool rebootNeeded = false;
                foreach (TorritixUpdatePackageInfo update in updates)
                {
                    int code = 0;
                    if (update != null && downloaded.Any(package => package.Identifier == update.Identifier))
                    {
                        ServiceData.WriteLines("installed", ServiceData.ReadLines("installed").Concat(new[] { update.Identifier.ToString() }));
                        code = ApplyResultCodeUnit.PackageInstalled | (update.RequiresRestart ? ApplyResultCodeUnit.RebootRequired : 0);
                        rebootNeeded |= update.RequiresRestart;
                    }
                    result.UpdateComponentApplyResultList.Add(new UpdateComponentApplyResult { Code = code });
                }
                if (rebootNeeded)
                {
                    ServiceData.Write("state", (autoReboot ? ServiceState.Idle : ServiceState.RebootRequired).ToString());
                }
                return result;
            });
        }

        /// <summary>
        /// Restarts the system; the service is idle again afterwards.
        /// </summary>
        public void RestartSystem()
        {
            _logger.Info("Restarting the system.");
            ServiceData.Write("state", ServiceState.Idle.ToString());
        }

        public CustomNotificationXML GetCustomNotificationDetails()
        {
            return new CustomNotificationXML
            {
                Title = ServiceData.ReadSetting("CustomNotificationTitle", string.Empty),
                Message = ServiceData.ReadSetting("CustomNotificationMessage", string.Empty)
            };
        }

        private static List<TorritixUpdatePackageInfo> ReadCatalog()
        {
            return ServiceData.ReadXml<List<TorritixUpdatePackageInfo>>("catalog.xml", "Catalog");
        }

        /// <summary>
        /// Runs a service operation on the thread pool, so that its failures reach the caller wrapped in the task.
        /// </summary>
        private static Task<T> Run<T>(CancellationToken cancellationToken, IProgress<OperationProgress> progress, string stage, Func<T> operation)
        {
            return Task.Run(() =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new UpdateOperationCancellationException();
                }
                T result = operation();
                progress?.Report(new OperationProgress { Stage = stage, Completion = 1 });
                return result;
            });
        }
    }
}
