/*
 * Holds one process-wide ILoggerFactory and hands out loggers from it, falling back to a single
 * shared do-nothing logger.
 */
using System;

namespace Melvanex.Infrastructure.Logging.Base
{
    /// <summary>
    /// The process-wide logger source; loggers made before SetCurrent discard what they are given.
    /// </summary>
    public static class LoggerFactory
    {
        private static ILoggerFactory _current;

        public static void SetCurrent(ILoggerFactory factory)
        {
            _current = factory;
        }

        /// <summary>
        /// The factory is read on each call, and the shared NullLogger is also used if Create
        /// returns null. Calling with no name passes null, which NLogFactory turns into its default
        /// logger name.
        /// </summary>
        public static ILogger CreateLog(string name = null) => _current?.Create(name) ?? NullLogger.Instance;

        private sealed class NullLogger : ILogger
        {
            public static readonly NullLogger Instance = new NullLogger();

            public void Debug(string message) { }
            public void Info(string message) { }
            public void Warning(string message) { }
            public void Error(string message, Exception exception = null) { }
        }
    }
}
