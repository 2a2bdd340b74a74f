/*
 * Turns a failed HTTP response into an exception object that is returned, not thrown. An
 * Apigee-format error wins first, an empty body gives a plain FluentRestException, and otherwise
 * the JSON body becomes a WipDmError. An ApiError class is mapped by error code to a specific
 * subclass; any other class or code gives a general WipDmException. Any failure while reading or
 * parsing also yields a WipDmException.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Fluent.Implementation;
using Newtonsoft.Json;

// ReSharper disable StringLiteralTypo

namespace Autodesk.WipDm.Client
{
    public class WipDmExceptionMarshaller : IExceptionMarshaller
    {
        public async Task<FluentRestException> GetException(HttpResponseMessage http)
        {
            Check.IsNotNull(http, nameof(http));
            try
            {
                // The gateway's own error format is tried before the body is read as WipDm JSON.
                var apigeeException = await ApigeeErrorParsing.TryCreateApigeeException(http).ConfigureAwait(false);
                if (apigeeException != null)
                {
                    return apigeeException;
                }

                var errorText = await http.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(errorText))
                {
                    // A blank or whitespace-only body has nothing to parse, so no WipDmError is
                    // attached.
                    return new FluentRestException(http, "No response body");
                }

                var error = JsonConvert.DeserializeObject<WipDmError>(errorText);
                // Codes are only looked at for the ApiError class (case-insensitive), so a
                // matching code under another class still gives the general exception.
                if (!string.Equals(error.ErrorClass, "ApiError", StringComparison.OrdinalIgnoreCase))
                {
                    return new WipDmException(error, http);
                }

                // Each known code maps to one subclass. For example, "lin_not_found" matches
                // LIN_NOT_FOUND despite its case and yields LineageNotFoundException.
                if (string.Equals(error.ErrorCode, "LOCK_LINEAGE_VERSION_LOCKED", StringComparison.OrdinalIgnoreCase))
                {
                    return new LineageLockedException(error, http);
                }

                if (string.Equals(error.ErrorCode, "LOCK_RESOURCE_IS_LOCKED", StringComparison.OrdinalIgnoreCase))
                {
                    return new ResourceLockedException(error, http);
                }

                if (string.Equals(error.ErrorCode, "LOCK_REQUEST_FAILURE", StringComparison.OrdinalIgnoreCase))
                {
                    return new LockRequestException(error, http);
                }

                if (string.Equals(error.ErrorCode, "LIN_NOT_FOUND", StringComparison.OrdinalIgnoreCase))
                {
                    return new LineageNotFoundException(error, http);
                }

                if (string.Equals(error.ErrorCode, "GEN_INVALID_URN", StringComparison.OrdinalIgnoreCase))
                {
                    return new InvalidUrnException(error, http);
                }

                if (string.Equals(error.ErrorCode, "VER_DOES_NOT_EXIST", StringComparison.OrdinalIgnoreCase))
                {
                    return new VersionNotFoundException(error, http);
                }

                if (string.Equals(error.ErrorCode, "CONTAINER_CHILD_NAME_EXISTS", StringComparison.OrdinalIgnoreCase))
                {
                    return new NameAlreadyExistsException(error, http);
                }

                if (string.Equals(error.ErrorCode, "JOB_DOES_NOT_EXIST", StringComparison.OrdinalIgnoreCase))
                {
                    return new JobDoesNotExistException(error, http);
                }

                if (string.Equals(error.ErrorCode, "STORAGE_NODE_DOES_NOT_EXIST", StringComparison.OrdinalIgnoreCase))
                {
                    return new StorageNodeDoesNotExistException(error, http);
                }

                // An ApiError whose code is not in the list still keeps the parsed error.
                return new WipDmException(error, http);
            }
            catch (Exception exception)
            {
                // Catches malformed JSON and a body such as "null", which deserializes to null and
                // fails on the ErrorClass read. An empty WipDmError stands in, and the cause is
                // kept as the inner exception.
                return new WipDmException(new WipDmError(), http, "Failed to parse response body", exception);
            }
        }
    }
}
