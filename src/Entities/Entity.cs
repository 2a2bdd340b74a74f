/*
 * Holds a string-keyed property bag; the dictionary starts empty, so Properties is non-null unless
 * a caller sets it to null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class Entity
    {
        [JsonProperty("properties", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, PropertyValue> Properties { get; set; } = new Dictionary<string, PropertyValue>();
    }
}
