/*
 * Builds the JSON body for a folder delete request. The folders list is required, and forceDelete
 * and cascadeDelete are left out of the output when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities.Internal
{
    public class DeleteFoldersRequestForSerialization : WipRequest
    {
        public DeleteFoldersRequestForSerialization()
        {
            // Starts with an empty list, so Folders is never null unless a caller assigns null.
            Folders = new List<Folder>();
        }

        [JsonProperty("folders", Required = Required.Always)]
        public IEnumerable<Folder> Folders { get; set; }

        [JsonProperty("forceDelete", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool? ForceDelete { get; set; }

        [JsonProperty("cascadeDelete", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool? CascadeDelete { get; set; }
    }
}
