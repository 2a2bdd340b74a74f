using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for QueryFolderContents
    /// </summary>
    public class QueryFolderContentsRequest : WipRequest
    {
        /// <summary>
        /// URN of the folder to query. 
        /// The complete list of all other folders in the WIP environment can be obtained from a GET folders call. 
        /// To access the folder's direct contents, enter /folders/&lt;folderId&gt; or /folders/root.
        /// </summary>
        [JsonIgnore]
        public string Urn { get; set; }

        /// <summary>
        /// The response page size. If the page size is less than  the total, query more contents with offset.
        /// </summary>
        [JsonProperty("limit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Limit { get; set; }
    
        /// <summary>
        ///  The page to return. A null value defaults to 0.
        /// </summary>
        [JsonProperty("offset", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? Offset { get; set; }

        /// <summary>
        /// Criteria to compare against specified properties
        /// </summary>
        [JsonProperty("filterCriteria", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<QueryFolderContentsFilterCriteria> FilterCriteria { get; set; }

        /// <summary>
        /// Specify how to sort the search by listing one or more property names and sorting direction.
        /// </summary>
        [JsonProperty("sortCriteria", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<QueryFolderContentsSortCriteria> SortCriteria { get; set; }

        /// <summary>
        /// Whether to combine multiple filterCriteria with AND or OR
        /// </summary>
        [JsonProperty("queryConjunction", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public QueryConjunction QueryConjunction { get; set; }
    }
}
