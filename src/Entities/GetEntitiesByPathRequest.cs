/*
 * Request naming a starting folder URN and a set of paths. Both are Required.Always, so Newtonsoft
 * fails when either is null or missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetEntitiesByPathRequest : WipRequest
    {
        [JsonProperty("startingFolderUrn", Required = Required.Always)]
        public string StartingFolderUrn
        {
            get;
            set;
        }


        /// <summary>
        /// The HashSet keeps each path only once.
        /// </summary>
        [JsonProperty("paths", Required = Required.Always)]
        public HashSet<string> Paths
        {
            get;
            set;
        }
    }
}
