// Stand-in for the maker's App.Core library: helpers for exceptions and scan results.
using System;
using Torritix.Asimov.Logger;
using Torritix.Asimov.Update;

namespace Torritix.App.Core.Utilities
{
    public static class ExceptionUtility
    {
        /// <summary>
        /// True when the exception or one of its inner exceptions is a T; error is then that exception's message.
        /// </summary>
        public static bool CheckExceptionType<T>(Exception exception, out string error) where T : Exception
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current is T)
                {
                    error = current.Message;
                    return true;
                }
            }
            error = string.Empty;
            return false;
        }
    }

    public static class ScanUtil
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(ScanUtil));

        public static void LogExtendedScanResults(ExtendedApplicableUpdatesData scanResults)
        {
            if (scanResults == null)
            {
                _logger.Warn("No scan results.");
                return;
            }
            _logger.Info("Applicable updates: " + (scanResults.PdkUpdates == null ? "none read" : scanResults.PdkUpdates.Count.ToString()) + "; auxiliary flags: " + scanResults.AuxiliaryFlags);
        }
    }
}
