/*
 * Logging interface with four levels; only Error takes an optional exception.
 */
using System;

namespace Melvanex.Infrastructure.Logging.Base
{
    public interface ILogger
    {
        void Debug(string message);
        void Info(string message);
        void Warning(string message);
        void Error(string message, Exception exception = null);
    }
}
