/*
 * Logging scope state that enumerates as zero or one key/value pair, mapping WipDmRequestId to the
 * request id.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client.Logging
{
    // Add request id context properties to all logged events during the lifetime of the scope.
    public class RequestIdLogScope : IEnumerable<KeyValuePair<string, object>>
    {
        public const string PropertyName = "WipDmRequestId";
        private readonly string _requestId;

        public RequestIdLogScope(WipRequest request) : this(request.RequestId)
        {
        }

        public RequestIdLogScope(string requestId)
        {
            _requestId = requestId;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Null, empty or whitespace ids yield an empty sequence, so no blank property is
            // added: "  " produces nothing, while "r1" produces one pair.
            if (!string.IsNullOrWhiteSpace(_requestId))
            {
                yield return new KeyValuePair<string, object>(PropertyName, _requestId);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
