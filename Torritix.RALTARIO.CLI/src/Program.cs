/*
 * Asks the update service for its current state once and turns it into the exit code. Each state
 * the switch lists (busy, self-update, applying updates, reboot required, OOBE, stopped,
 * restarting, starting) prints its message and gets its own nonzero code, and any other state
 * gives 0. CheckServiceState reports a blocking state by throwing ProcessExitException. Main
 * catches it, writes the exception's message and returns its code.
 */
using System;
using Torritix.Asimov.Configuration;

namespace Torritix.RALTARIO.CLI
{
    internal static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                // A blocking state throws out of this call, so the Success return below is reached
                // only for a state the switch does not list.
                CheckServiceState();
                return (int)ReturnCodes.Success;
            }
            catch (ProcessExitException ex)
            {
                Console.WriteLine(ex.Message);
                // Example: a Stopped service gives the exit code ReturnCodes.ServiceStopped, which
                // is 6.
                return (int)ex.Code;
            }
        }

        /// <summary>
        /// Ends the program through ProcessExitException when the service state does not allow it to go on.
        /// </summary>
        private static void CheckServiceState()
        {
            (string message, ReturnCodes code) = StateMonitorFactory.CreateClientInstance().CurrentServiceState switch
            {
                ServiceState.Busy => (Constants.MSG_SERVICE_BUSY_ERROR, ReturnCodes.ServiceBusy),
                ServiceState.SelfUpdate => (Constants.MSG_SERVICE_IN_SELFUPDATE_STATE, ReturnCodes.ServiceInSelfUpdate),
                ServiceState.ApplyingUpdates => (Constants.MSG_SERVICE_APPLYING_UPDATES, ReturnCodes.ServiceApplyingUpdates),
                ServiceState.RebootRequired => (Constants.MSG_SERVICE_IN_REBOOTREQUIRED_STATE, ReturnCodes.ServiceRebootRequired),
                ServiceState.OOBE => (Constants.MSG_SERVICE_OOBE_IN_PROGRESS, ReturnCodes.ServiceOobeInProgress),
                ServiceState.Stopped => (Constants.MSG_SERVICE_STOPPED_ERROR, ReturnCodes.ServiceStopped),
                ServiceState.Restarting => (Constants.MSG_SERVICE_RESTARTING, ReturnCodes.ServiceRestarting),
                ServiceState.Starting => (Constants.MSG_SERVICE_STARTING, ReturnCodes.ServiceStarting),
                _ => (null, ReturnCodes.Success)
            };

            // Success comes only from the switch's fallback arm, so this test passes every
            // unlisted state, and its null message is never printed.
            if (code != ReturnCodes.Success)
            {
                Console.WriteLine(message);
                throw new ProcessExitException(code);
            }
        }
    }
}
