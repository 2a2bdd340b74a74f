/*
 * Stores a request id in an exception's Data under the key WipDmRequestId and reads it back as a
 * Maybe, converting null when the key is absent.
 */
using System;
using Autodesk.Extensions;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client.Logging
{
    public static class ExceptionMarkup
    {
        public static Maybe<string> GetWipRequestId(this Exception ex)
        {
            Check.IsNotNull(ex, nameof(ex));
            return (ex.Data.Contains("WipDmRequestId")) ? (string)ex.Data["WipDmRequestId"] : null;
        }
        public static bool AddWipRequest(this Exception ex, WipRequest request)
        {
            Check.IsNotNull(ex, nameof(ex));
            ex.Data["WipDmRequestId"] = request.RequestId;
            // Always returns false, so the call can sit in an exception filter and tag the
            // exception without catching it.
            return false;
        }
    }
}
