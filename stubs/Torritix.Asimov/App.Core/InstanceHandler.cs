// Stand-in for the maker's App.Core library: the connection to the update service, which refuses requests
// while the service's state (the file "state" of its data folder) is busy or blocked.
using System;
using System.Threading.Tasks;
using Torritix.Asimov.Configuration;
using Torritix.Asimov.FrameworkCore;
using Torritix.Asimov.Logger;
using Torritix.Asimov.Update;
using Torritix.Asimov.UpdateClient;

namespace Torritix.App.Core.ServiceAccessor
{
    public sealed class InstanceHandler
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(InstanceHandler));

        private readonly ApplicationInfo _applicationInfo;

        public InstanceHandler(ApplicationInfo applicationInfo)
        {
            _applicationInfo = applicationInfo;
        }

        /// <summary>
        /// Runs the action with a client of the service, on the calling thread.
        /// </summary>
        public void ExecuteClient(Action<UpdateServiceClient> action)
        {
            ServiceState state = StateMonitorFactory.CreateClientInstance().CurrentServiceState;
            switch (state)
            {
                case ServiceState.Busy:
                case ServiceState.SelfUpdate:
                case ServiceState.ApplyingUpdates:
                    throw new ServiceBusyException("The service is busy (" + state + ").");
                case ServiceState.Stopped:
                case ServiceState.Starting:
                case ServiceState.Restarting:
                case ServiceState.OOBE:
                    throw new ServiceBlockedException("The service takes no request (" + state + ").");
            }
            _logger.Info(_applicationInfo.Name + " is served by the update service.");
            action(new UpdateServiceClient());
        }

        /// <summary>
        /// Runs the action with a client of the service, on the thread pool.
        /// </summary>
        public Task ExecuteClientTask(Action<UpdateServiceClient> action)
        {
            return Task.Run(() => ExecuteClient(action));
        }
    }
}
