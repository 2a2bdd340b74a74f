// Stand-in for the maker's Autodesk.Http library: the failure of a REST call and what makes it.
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Autodesk.Http.Fluent.Implementation
{
    public interface IExceptionMarshaller
    {
        Task<FluentRestException> GetException(HttpResponseMessage http);
    }

    [Serializable]
    public class FluentRestException : Exception
    {
        public FluentRestException(HttpResponseMessage response, string message) : this(response, message, null)
        {
        }

        public FluentRestException(HttpResponseMessage response, string message, string code) : this(response, message, code, null)
        {
        }

        public FluentRestException(HttpResponseMessage response, string message, string code, Exception innerException)
            : base(message, innerException)
        {
            Response = response;
            Code = code;
        }

        protected FluentRestException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Code = info.GetString(nameof(Code));
        }

        /// <summary>The failed answer; not kept when the exception is serialized.</summary>
        [field: NonSerialized]
        public HttpResponseMessage Response { get; }

        /// <summary>The service's error code, where it gave one.</summary>
        public string Code { get; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(Code), Code);
            base.GetObjectData(info, context);
        }
    }
}
