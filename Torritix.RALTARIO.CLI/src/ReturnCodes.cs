namespace Torritix.RALTARIO.CLI
{
    /// <summary>
    /// Exit codes of the program, one for each service state that stops it.
    /// </summary>
    public enum ReturnCodes
    {
        Success = 0,
        ServiceBusy = 1,
        ServiceInSelfUpdate = 2,
        ServiceApplyingUpdates = 3,
        ServiceRebootRequired = 4,
        ServiceOobeInProgress = 5,
        ServiceStopped = 6,
        ServiceRestarting = 7,
        ServiceStarting = 8
    }
}
