/*
 * Event-id attribute whose ids all share the fixed WipDmId value and differ only by name.
 */
using Autodesk.Extensions;

namespace Autodesk.WipDm.Client.Logging
{
    public class LoggingIdAttribute : EventIdAttribute
    {
        // High range log id
        public static readonly int WipDmId = 919515834;

        public LoggingIdAttribute(string name) : base(LoggingIdAttribute.WipDmId, name)
        {
        }
    }
}
