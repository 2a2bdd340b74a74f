/*
 * Base class for requests. Impersonation, request id and a property bag travel with a request but
 * are kept out of its JSON body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public abstract class WipRequest
    {
        protected WipRequest()
        {
            // Properties has no setter, so this dictionary is the only instance, and callers add
            // entries to it.
            Properties = new Dictionary<string, object>();
        }

        [JsonIgnore]
        public Impersonation Impersonation { get; set; }

        [JsonIgnore]
        public string RequestId { get; set; }

        [JsonIgnore]
        public IDictionary<string, object> Properties { get; }
    }
}
