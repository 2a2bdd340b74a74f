// Stand-in for the maker's Autodesk.Http library: which failures are worth sending again.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using Autodesk.Http.Fluent.Implementation;

namespace Autodesk.Http.Retry
{
    public class HttpRetryDetectionStrategy
    {
        /// <summary>
        /// Connection failures, timeouts and 408, 429 and 5xx answers are transient; nothing is
        /// once the caller's token is cancelled.
        /// </summary>
        public virtual bool ShouldRetry(IRestClientContext context, Exception exception, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) return false;
            switch (exception)
            {
                case HttpRequestException _:
                case TimeoutException _:
                case OperationCanceledException _:
                    return true;
                case FluentRestException rest when rest.Response != null:
                    var status = (int)rest.Response.StatusCode;
                    return status == (int)HttpStatusCode.RequestTimeout || status == 429 || status >= 500;
                default:
                    return false;
            }
        }
    }
}
