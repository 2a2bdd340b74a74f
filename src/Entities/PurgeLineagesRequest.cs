using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for PurgeLinages.
    /// </summary>
    public class PurgeLineagesRequest : WipRequest
    {
        /// <summary>
        /// LineageUrns of Lineages to purge. Cannot be null or empty.
        /// </summary>
        public HashSet<string> LineageUrns { get; set; }

        /// <summary>
        /// Whether to force purge even if relationships exist to the Lineage.
        /// If false, Lineages with relationships will create job errors.
        /// </summary>
        public bool? ForcePurge { get; set; }
    }
}
