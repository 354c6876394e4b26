// Stand-in for the maker's Asimov configuration library: the update service's state, read from the
// file "state" of the service's data folder (see ServiceData); no file means idle.
using System;

namespace Torritix.Asimov.Configuration
{
    public enum ServiceState
    {
        Idle,
        Busy,
        SelfUpdate,
        ApplyingUpdates,
        RebootRequired,
        OOBE,
        Stopped,
        Restarting,
        Starting
    }

    public static class StateMonitorFactory
    {
        public static ServiceStateMonitor CreateClientInstance()
        {
            return new ServiceStateMonitor();
        }
    }

    public sealed class ServiceStateMonitor
    {
        /// <summary>
        /// The state name written in the file "state"; idle when the file is absent or empty.
        /// </summary>
        public ServiceState CurrentServiceState
        {
            get
            {
                string state = ServiceData.Read("state");
                return string.IsNullOrWhiteSpace(state) ? ServiceState.Idle : (ServiceState)Enum.Parse(typeof(ServiceState), state.Trim(), true);
            }
        }

        public static bool IsRebootNeeded(ServiceState state)
        {
            return state == ServiceState.RebootRequired;
        }
    }
}
