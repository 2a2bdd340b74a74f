/*
 * Request naming a file and its storage type; both JSON fields are required, and the storage type
 * enum goes through JsonEnumStringConverter.
 */
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CreateFileStoreUrnRequest : WipRequest
    {
        [JsonProperty("fileName", Required = Required.Always)]
        public string FileName { get; set; }

        [JsonProperty("storageType", Required = Required.Always)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public StorageType StorageType { get; set; }
    }
}
