/*
 * Adapts NLog to the application's ILogger. The factory resolves an NLog logger by name and wraps
 * it in a small class that forwards each level, with Warning mapped to NLog's Warn.
 */
using System;
using Melvanex.Infrastructure.Logging.Base;
using NLog;
using ILogger = Melvanex.Infrastructure.Logging.Base.ILogger;

namespace Melvanex.Infrastructure.Logging.NLog
{
    /// <summary>
    /// Makes NLog loggers; a logger without a name of its own takes the factory's logger name.
    /// </summary>
    public class NLogFactory : ILoggerFactory
    {
        private readonly string _loggerName;

        public NLogFactory(string loggerName)
        {
            _loggerName = loggerName;
        }

        /// <summary>
        /// Null and empty names both fall back to _loggerName, so Create("") and Create(null)
        /// resolve the same logger name.
        /// </summary>
        public ILogger Create(string name) => new NLogLogger(LogManager.GetLogger(string.IsNullOrEmpty(name) ? _loggerName : name));

        private sealed class NLogLogger : ILogger
        {
            private readonly Logger _logger;

            public NLogLogger(Logger logger)
            {
                _logger = logger;
            }

            public void Debug(string message) => _logger.Debug(message);
            public void Info(string message) => _logger.Info(message);
            public void Warning(string message) => _logger.Warn(message);
            /// <summary>
            /// NLog's overload takes the exception before the message, so the arguments are passed
            /// in swapped order.
            /// </summary>
            public void Error(string message, Exception exception = null) => _logger.Error(exception, message);
        }
    }
}
