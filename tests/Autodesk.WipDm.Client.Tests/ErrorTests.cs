/*
 * Checks how WipDmExceptionMarshaller turns an HTTP error response into an exception. In an
 * ApiError body, the errorCode picks a typed subclass, while an unmapped code or another
 * errorClass gives a plain WipDmException. A gateway fault body gives a base FluentRestException
 * that carries the fault's code. A blank body gives a FluentRestException that holds the response.
 * A body that can't be read as an error object is wrapped, with the parse failure kept as the
 * inner exception.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Http.Fluent.Implementation;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    public class ErrorTests
    {
        /// <summary>
        /// Builds a response with the given status and a UTF-8 JSON body and hands it straight to
        /// the marshaller, so no client or network is involved.
        /// </summary>
        private static Task<FluentRestException> Marshal(HttpStatusCode status, string body) =>
            new WipDmExceptionMarshaller().GetException(new HttpResponseMessage(status)
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            });

        /// <summary>
        /// Each row pairs a code with its expected type; the storage node code is lower-case, and
        /// the last row shows that a code with no mapping still yields WipDmException.
        /// </summary>
        [Theory]
        [InlineData("LOCK_LINEAGE_VERSION_LOCKED", typeof(LineageLockedException))]
        [InlineData("LOCK_RESOURCE_IS_LOCKED", typeof(ResourceLockedException))]
        [InlineData("LOCK_REQUEST_FAILURE", typeof(LockRequestException))]
        [InlineData("LIN_NOT_FOUND", typeof(LineageNotFoundException))]
        [InlineData("GEN_INVALID_URN", typeof(InvalidUrnException))]
        [InlineData("VER_DOES_NOT_EXIST", typeof(VersionNotFoundException))]
        [InlineData("CONTAINER_CHILD_NAME_EXISTS", typeof(NameAlreadyExistsException))]
        [InlineData("JOB_DOES_NOT_EXIST", typeof(JobDoesNotExistException))]
        [InlineData("storage_node_does_not_exist", typeof(StorageNodeDoesNotExistException))]
        [InlineData("SOMETHING_ELSE", typeof(WipDmException))]
        public async Task An_api_error_becomes_the_exception_of_its_code(string code, Type expected)
        {
            // The doubled braces in the interpolated string emit literal JSON braces around the
            // error object.
            var exception = await Marshal(HttpStatusCode.Conflict, $"{{\"errorCode\":\"{code}\",\"errorClass\":\"ApiError\",\"message\":\"m\"}}");

            Assert.IsType(expected, exception);
            Assert.Equal(code, exception.Code);
            Assert.Equal("m", ((WipDmException)exception).WipDmError.Message);
            // The exception message includes the HTTP status name, here Conflict.
            Assert.Contains("HTTP status: Conflict", exception.Message);
        }

        [Fact]
        public async Task An_error_of_another_class_stays_a_plain_wip_exception()
        {
            // The code matches a typed row above, but errorClass is SystemError, and the
            // exact-type check shows this alone keeps it from becoming LineageNotFoundException.
            var exception = await Marshal(HttpStatusCode.NotFound, "{\"errorCode\":\"LIN_NOT_FOUND\",\"errorClass\":\"SystemError\"}");

            Assert.Equal(typeof(WipDmException), exception.GetType());
        }

        [Fact]
        public async Task A_gateway_fault_is_read_before_the_service_error()
        {
            // The body holds a fault object instead of errorCode; its detail.errorcode becomes
            // Code and its faultstring appears in the message.
            var exception = await Marshal(HttpStatusCode.Unauthorized,
                "{\"fault\":{\"faultstring\":\"Invalid access token\",\"detail\":{\"errorcode\":\"oauth.v2.InvalidAccessToken\"}}}");

            Assert.Equal(typeof(FluentRestException), exception.GetType());
            Assert.Equal("oauth.v2.InvalidAccessToken", exception.Code);
            Assert.Contains("Invalid access token", exception.Message);
        }

        [Fact]
        public async Task An_empty_body_gives_a_plain_exception_with_the_response()
        {
            // A single space counts as an empty body, so nothing is parsed and the response stays
            // reachable on the exception.
            var exception = await Marshal(HttpStatusCode.BadGateway, " ");

            Assert.Equal(typeof(FluentRestException), exception.GetType());
            Assert.Equal(HttpStatusCode.BadGateway, exception.Response.StatusCode);
        }

        [Theory]
        [InlineData("<html>busy</html>")]
        [InlineData("null")]
        public async Task A_body_that_does_not_parse_is_wrapped(string body)
        {
            var exception = await Marshal(HttpStatusCode.ServiceUnavailable, body);

            var wip = Assert.IsType<WipDmException>(exception);
            Assert.StartsWith("Failed to parse response body", wip.Message);
            Assert.NotNull(wip.InnerException);
        }
    }
}
