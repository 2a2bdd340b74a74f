using System;
using Newtonsoft.Json;

// ReSharper disable InconsistentNaming

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// Error body returned by the service; ToString output is embedded in exception messages, so
    /// every field is printed even when null.
    /// </summary>
    [Serializable]
    public class WipDmError
    {
        /// <summary>
        /// A short name representing the specific error code
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// A short name representing the error class
        /// </summary>
        [JsonProperty("errorClass")]
        public string ErrorClass { get; set; }

        /// <summary>
        /// A human readable description of the error
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// A null field prints as empty, for example "WIP ErrorCode: , WIP ErrorClass: ...".
        /// </summary>
        public override string ToString()
        {
            return
                $"WIP {nameof(ErrorCode)}: {ErrorCode}, WIP {nameof(ErrorClass)}: {ErrorClass}, WIP {nameof(Message)}: {Message}";
        }
    }
}
