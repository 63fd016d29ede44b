/*
 * Creates loggers by name for the static LoggerFactory to hand out.
 */
namespace Melvanex.Infrastructure.Logging.Base
{
    public interface ILoggerFactory
    {
        ILogger Create(string name);
    }
}
