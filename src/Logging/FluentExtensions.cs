/*
 * Starts fluent REST requests named after a LogId, optionally writing a debug log entry first, and
 * stamps the later IInvoke stage with a WipRequest's impersonation headers, request id and
 * properties. The logger overload logs and then defers to the LogId overload, which resolves the
 * id's name through EventIdEnum.
 */
using System.Linq;
using Autodesk.Extensions;
using Autodesk.Extensions.Logging;
using Autodesk.Http.Fluent;
using Autodesk.WipDm.Client.Entities;
using Microsoft.Extensions.Logging;

namespace Autodesk.WipDm.Client.Logging
{
    public static class FluentExtensions
    {
        public static ISelectMethod BuildRequest(this IExtendableFluentRestClient client, LogId logId)
        {
            Check.IsNotNull(client, nameof(client));
            return client.BuildRequest(EventIdEnum<LogId>.GetName(logId));
        }

        public static ISelectMethod BuildRequest(this IExtendableFluentRestClient client, Microsoft.Extensions.Logging.ILogger logger, LogId logId, string logMessageTemplate, params object[] logArgs)
        {
            Check.IsNotNull(client, nameof(client));
            // The debug entry is written before the request is built.
            logger.LogDebug(logId, logMessageTemplate, logArgs);

            return client.BuildRequest(logId);
        }

        public static IInvoke WithDefaultWipDmOptions(this IInvoke invoke, WipRequest baseRequest)
        {
            Check.IsNotNull(baseRequest, nameof(baseRequest));

            // Each step reassigns newInvoke so the headers build up; with no impersonation, no
            // request id and no properties, the input invoke is returned as it was.
            var newInvoke = invoke;

            // Impersonation.
            if (baseRequest.Impersonation != null)
            {
                // The user name is sent as Base64 of its UTF-8 bytes, so "ab" becomes YWI=; a null
                // name passes a null header value.
                newInvoke = newInvoke
                    .WithHeader(Constants.UserIdHeader, baseRequest.Impersonation.UserId)
                    .WithHeader(Constants.ServiceIdHeader, baseRequest.Impersonation.ServiceId)
                    .WithHeader(Constants.UserNameHeader, (baseRequest.Impersonation.UserName != null) ? System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(baseRequest.Impersonation.UserName)) : null)
                    .WithHeader(Constants.ImpersonatePrivilegesHeader, baseRequest.Impersonation.UseUserPrivileges);
            }

            // Request ID.
            if (baseRequest.RequestId != null)
            {
                newInvoke = newInvoke.WithHeader(Constants.RequestIdHeader, baseRequest.RequestId);
            }

            // Properties.
            if (baseRequest.Properties.Any())
            {
                // Reached only when at least one property exists, so an empty bag adds nothing.
                newInvoke = newInvoke.WithProperties(baseRequest.Properties);
            }

            return newInvoke;
        }
    }
}
