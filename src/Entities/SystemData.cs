using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Configurations of WIP Service
    /// </summary>
    public class SystemData
    {
        /// <summary>
        /// The build number of the WIP service.
        /// </summary>
        [JsonProperty("buildNumber", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string BuildNumber { get; set; }

        /// <summary>
        /// The OSS Object Server that is returned by a call to OSS for translate jobs
        /// </summary>
        [JsonProperty("ossObjectServer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string OssObjectServer { get; set; }

        /// <summary>
        /// The OSS Upload Server that is returned by a call to OSS for translate jobs
        /// </summary>
        [JsonProperty("ossUploadServer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string OssUploadServer { get; set; }

        /// <summary>
        /// The OSS Download Server that is returned by a call to OSS for translate jobs
        /// </summary>
        [JsonProperty("ossDownloadServer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string OssDownloadServer { get; set; }

        /// <summary>
        /// The OSS bucket name associated with the WIP service instance. This is used by WIP.
        /// </summary>
        [JsonProperty("ossBucketName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string OssBucketName { get; set; }

        /// <summary>
        /// The ACM namespace associated with the WIP service instance, used by WIP.
        /// </summary>
        [JsonProperty("acmNamespace", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string AcmNamespace { get; set; }

        /// <summary>
        /// The maximum number of objects that a Batch transaction can handle, used by WIP.
        /// </summary>
        [JsonProperty("maxObjectLimit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int MaxObjectLimit { get; set; }

        /// <summary>
        /// The maximum number of results per query response, used by WIP.
        /// </summary>
        [JsonProperty("maxPageLimit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int MaxPageLimit { get; set; }

        /// <summary>
        /// The default number of results per query response, used by WIP.
        /// </summary>
        [JsonProperty("defaultPageLimit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int DefaultPageLimit { get; set; }

        /// <summary>
        /// The value for the maximum limit for a query relationships response, used by WIP.
        /// </summary>
        [JsonProperty("maxQueryRelationshipsResults", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int MaxQueryRelationshipsResults { get; set; }

        /// <summary>
        /// The WIP environment.
        /// </summary>
        [JsonProperty("wipEnvironment", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string WipEnvironment { get; set; }

        /// <summary>
        /// The name of the WIP SQS channel.
        /// </summary>
        [JsonProperty("cseChannelName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string CseChannelName { get; set; }

        /// <summary>
        /// Base URI for the HFDM service.
        /// </summary>
        [JsonProperty("hfdmServer", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string HfdmServer { get; set; }

        /// <summary>
        /// Max per call to querying a folder contents
        /// </summary>
        [JsonProperty("maxFolderContentsPageLimit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int MaxFolderContentsPageLimit { get; set; }
    }
}
