// Stand-in for the maker's Asimov libraries: the exceptions of the update service's client and their checks,
// which look through the inner exceptions.
using System;
using Torritix.App.Core.Utilities;

namespace Torritix.Asimov.Update
{
    public class ServiceBusyException : Exception
    {
        public ServiceBusyException(string message) : base(message)
        {
        }

        public static bool IsServiceBusyException(Exception exception, out string error)
        {
            return ExceptionUtility.CheckExceptionType<ServiceBusyException>(exception, out error);
        }
    }

    public class RemoteDownloadException : Exception
    {
        public RemoteDownloadException() : base("The update catalog could not be reached.")
        {
        }

        public static bool IsRemoteDownloadException(Exception exception, out string error)
        {
            return ExceptionUtility.CheckExceptionType<RemoteDownloadException>(exception, out error);
        }
    }

    public class UpdateOperationCancellationException : OperationCanceledException
    {
        public UpdateOperationCancellationException() : base("The service operation has been cancelled.")
        {
        }
    }
}

namespace Torritix.Asimov.FrameworkCore
{
    /// <summary>
    /// The service is stopped, starting, restarting or in OOBE, and takes no request.
    /// </summary>
    public class ServiceBlockedException : Exception
    {
        public ServiceBlockedException(string message) : base(message)
        {
        }

        public static bool IsExceptionServiceInit(Exception exception)
        {
            return ExceptionUtility.CheckExceptionType<ServiceBlockedException>(exception, out _);
        }
    }
}
