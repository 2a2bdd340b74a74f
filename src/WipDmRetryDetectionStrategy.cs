/*
 * Retry policy that retries lock exceptions for any HTTP method, and otherwise lets the base
 * strategy decide only for GET, HEAD and OPTIONS.
 */
using System;
using System.Linq;
using System.Net.Http;
using Autodesk.Http.Retry;

namespace Autodesk.WipDm.Client
{
    public class WipDmRetryDetectionStrategy : HttpRetryDetectionStrategy
    {
        /// <summary>
        /// Methods outside this list never reach the base check, so a POST with a non-lock failure
        /// is not retried, while a POST hitting ResourceLockedException is.
        /// </summary>
        private readonly HttpMethod[] _retryableMethodWhitelist =
        {
            HttpMethod.Get,
            HttpMethod.Head,
            HttpMethod.Options
        };

        public override bool ShouldRetry(Http.IRestClientContext context, Exception ex, System.Threading.CancellationToken cancellationToken)
        {
            // locks may always be retried
            if (ex is LineageLockedException)
                return true;
            if (ex is LockRequestException)
                return true;
            if (ex is ResourceLockedException)
                return true;

            // unsafe methods are not retryable
            if (!_retryableMethodWhitelist.Contains(context.RequestContext.HttpRequest.Method))
                return false;

            return base.ShouldRetry(context, ex, cancellationToken);
        }
    }
}
