// Stand-in for ServiceStack.Logging (ILog, LogManager), whose package is not served here.
// Only the members this project calls; every message goes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace ServiceStack.Logging
{
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        void Debug(object message);
        void Info(object message);
        void Error(object message, Exception exception);
    }

    public static class LogManager
    {
        /// <summary>
        /// Unlike ServiceStack, whose default null log factory discards messages, every message
        /// here goes to Trace.
        /// </summary>
        public static ILog GetLogger(Type type)
        {
            return new TraceLog(type);
        }

        private class TraceLog : ILog
        {
            private readonly string _name;

            public TraceLog(Type type)
            {
                _name = type == null ? string.Empty : type.FullName;
            }

            public bool IsDebugEnabled
            {
                get { return Trace.Listeners.Count > 0; }
            }

            public void Debug(object message)
            {
                Trace.WriteLine(message, "DEBUG " + _name);
            }

            public void Info(object message)
            {
                Trace.WriteLine(message, "INFO " + _name);
            }

            public void Error(object message, Exception exception)
            {
                Trace.WriteLine(message + Environment.NewLine + exception, "ERROR " + _name);
            }
        }
    }
}
