// Stand-in for the maker's Asimov service shell configuration: the update scheduler's values are name=value
// lines of the file "settings" of the update service's data folder, where the service reads them.
namespace Torritix.Asimov.ServiceShell.Configuration
{
    public static class ServiceCfg
    {
        public static UpdateSchedulerCfg UpdateScheduler { get; } = new UpdateSchedulerCfg();
    }

    public sealed class UpdateSchedulerCfg
    {
        /// <summary>
        /// Asks the scheduler to retry an install from a notification that failed.
        /// </summary>
        public bool NotificationInstallRetryRequested
        {
            get { return bool.Parse(ServiceData.ReadSetting("NotificationInstallRetryRequested", "false")); }
            set { ServiceData.WriteSetting("NotificationInstallRetryRequested", value.ToString()); }
        }

        public string NotificationInstallFailureReason
        {
            get { return ServiceData.ReadSetting("NotificationInstallFailureReason", string.Empty); }
            set { ServiceData.WriteSetting("NotificationInstallFailureReason", value); }
        }
    }
}
