/*
 * Logs a debug message under an EventId built from the LogId's numeric id and name, through the
 * Microsoft.Extensions.Logging extension method.
 */
using Autodesk.Extensions;
using Autodesk.Extensions.Logging;

namespace Autodesk.WipDm.Client.Logging
{
    public static class LoggerExtensions
    {
        public static void LogDebug(this Microsoft.Extensions.Logging.ILogger logger, LogId id, string message, params object[] args)
        {
            Check.IsNotNull(logger, nameof(logger));
            Microsoft.Extensions.Logging.LoggerExtensions.LogDebug(logger, new Microsoft.Extensions.Logging.EventId(EventIdEnum<LogId>.GetId(id), EventIdEnum<LogId>.GetName(id)), message, args);
        }
    }
}
