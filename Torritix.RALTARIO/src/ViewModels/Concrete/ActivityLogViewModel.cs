namespace Torritix.RALTARIO.ViewModels.Concrete
{
    /// <summary>
    /// Activity log view model.
    /// </summary>
    public sealed class ActivityLogViewModel : Clarity.MVVM.ViewModel
    {
        private string _activityExportPathValidationMessage;

        /// <summary>
        /// The message about the export path of the activity log.
        /// </summary>
        public string ActivityExportPathValidationMessage
        {
            get { return _activityExportPathValidationMessage; }
            set { SetProperty(ref _activityExportPathValidationMessage, value); }
        }
    }
}
