// Stand-in for the Fensanix WMS logging (Fensanix.Foundation.Diagnostics): hands every call on to log4net.
using System;

namespace Fensanix.Foundation.Diagnostics
{
    /// <summary>
    /// The logger that the WMS's code writes to.
    /// </summary>
    public interface ILog
    {
        void Debug(object message);
        void Debug(object message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void WarnFormat(string format, params object[] args);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
    }

    /// <summary>
    /// Hands out loggers that write through log4net.
    /// </summary>
    public static class LogProvider
    {
        public static ILog GetLogger(Type type)
        {
            return new Log4NetLog(log4net.LogManager.GetLogger(type));
        }

        private class Log4NetLog : ILog
        {
            private readonly log4net.ILog m_log;

            public Log4NetLog(log4net.ILog log)
            {
                m_log = log;
            }

            public void Debug(object message) { m_log.Debug(message); }
            public void Debug(object message, Exception exception) { m_log.Debug(message, exception); }
            public void DebugFormat(string format, params object[] args) { m_log.DebugFormat(format, args); }
            public void InfoFormat(string format, params object[] args) { m_log.InfoFormat(format, args); }
            public void Warn(object message) { m_log.Warn(message); }
            public void WarnFormat(string format, params object[] args) { m_log.WarnFormat(format, args); }
            public void Error(object message) { m_log.Error(message); }
            public void Error(object message, Exception exception) { m_log.Error(message, exception); }
            public void ErrorFormat(string format, params object[] args) { m_log.ErrorFormat(format, args); }
        }
    }
}
