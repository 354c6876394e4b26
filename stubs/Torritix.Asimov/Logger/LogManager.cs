// Stand-in for the maker's Asimov logger: writes each entry through System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Torritix.Asimov.Logger
{
    public interface ILog
    {
        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }

    public static class LogManager
    {
        public static ILog GetLogger(Type type)
        {
            return new TraceLog(type.FullName);
        }

        private sealed class TraceLog : ILog
        {
            private readonly string _name;

            public TraceLog(string name)
            {
                _name = name;
            }

            public void Info(string message)
            {
                Trace.WriteLine(message, "INFO " + _name);
            }

            public void Warn(string message)
            {
                Trace.WriteLine(message, "WARN " + _name);
            }

            public void Error(string message)
            {
                Trace.WriteLine(message, "ERROR " + _name);
            }

            public void Error(string message, Exception exception)
            {
                Trace.WriteLine(message + Environment.NewLine + exception, "ERROR " + _name);
            }
        }
    }
}
