using Torritix.Asimov.Logger;
using Torritix.GUI.ViewModels;
using System.Collections.Generic;

namespace Torritix.RALTARIO.ViewModels.Base
{
    /// <summary>
    /// Base of the System Details view model: the listing and the messages that the view shows.
    /// </summary>
    public abstract class SystemDetailsViewModelBase : Clarity.MVVM.ViewModel
    {
        protected readonly ILog _logger = LogManager.GetLogger(typeof(SystemDetailsViewModelBase));

        private List<SystemDetailsEntryItem> _detailListing;
        private bool _isLoading;
        private string _inventoryScanWarningMessage;
        private string _systemDetailsExportPathValidationMessage;

        /// <summary>
        /// The operating system and the devices of the last inventory scan.
        /// </summary>
        public List<SystemDetailsEntryItem> DetailListing
        {
            get { return _detailListing; }
            set { SetProperty(ref _detailListing, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public string InventoryScanWarningMessage
        {
            get { return _inventoryScanWarningMessage; }
            set { SetProperty(ref _inventoryScanWarningMessage, value); }
        }

        public string SystemDetailsExportPathValidationMessage
        {
            get { return _systemDetailsExportPathValidationMessage; }
            set { SetProperty(ref _systemDetailsExportPathValidationMessage, value); }
        }

        /// <summary>
        /// Scans the system through the update service and fills DetailListing.
        /// </summary>
        public abstract void GetInventoryData();
    }
}
