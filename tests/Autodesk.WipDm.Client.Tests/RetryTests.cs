/*
 * Checks which failures WipDmRetryDetectionStrategy marks for retry. Each case builds a request
 * context from only an HTTP method and a loopback URL.
 */
using System;
using System.Net;
using System.Net.Http;
using Autodesk.Http;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    public class RetryTests
    {
        private static bool ShouldRetry(HttpMethod method, Exception exception) =>
            new WipDmRetryDetectionStrategy().ShouldRetry(new RestClientContext(new HttpRequestMessage(method, "http://127.0.0.1/")), exception, default);

        private static WipDmException Error(HttpStatusCode status) =>
            new WipDmException(new WipDmError(), new HttpResponseMessage(status));

        [Fact]
        public void Lock_errors_are_retried_whatever_the_method()
        {
            // Lock conflicts are retried even for POST, PUT and DELETE, methods that are not
            // retried for other transient failures.
            Assert.True(ShouldRetry(HttpMethod.Post, new LineageLockedException(new WipDmError(), new HttpResponseMessage(HttpStatusCode.Conflict))));
            Assert.True(ShouldRetry(HttpMethod.Put, new ResourceLockedException(new WipDmError(), new HttpResponseMessage(HttpStatusCode.Conflict))));
            Assert.True(ShouldRetry(HttpMethod.Delete, new LockRequestException(new WipDmError(), new HttpResponseMessage(HttpStatusCode.Conflict))));
        }

        [Fact]
        public void Transient_failures_are_retried_only_for_safe_methods()
        {
            Assert.True(ShouldRetry(HttpMethod.Get, Error(HttpStatusCode.ServiceUnavailable)));
            // A connection failure with no response counts as transient, like a 503.
            Assert.True(ShouldRetry(HttpMethod.Head, new HttpRequestException("refused")));
            // The same 503 that is retried for GET is not retried for POST.
            Assert.False(ShouldRetry(HttpMethod.Post, Error(HttpStatusCode.ServiceUnavailable)));
        }
    }
}
