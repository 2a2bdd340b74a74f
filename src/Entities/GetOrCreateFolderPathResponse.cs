/*
 * Result of a folder path call: a Folder plus two EntityLocation lists, read from the keys
 * createdFolders and existingFolders.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetOrCreateFolderPathResponse
    {
        [JsonProperty("folder", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Folder Folder
        {
            get;
            set;
        }


        /// <summary>
        /// Either list, like Folder, stays null when its key is missing or null, so check before
        /// enumerating.
        /// </summary>
        [JsonProperty("createdFolders", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<EntityLocation> CreatedFolders
        {
            get;
            set;
        }


        [JsonProperty("existingFolders", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<EntityLocation> ExistingFolders
        {
            get;
            set;
        }
    }
}
