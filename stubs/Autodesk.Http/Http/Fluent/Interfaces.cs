// Stand-in for the maker's Autodesk.Http library: the fluent REST client's surface.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.Fluent.Implementation;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Fluent
{
    public interface IExtendableFluentRestClient
    {
        /// <summary>Starts a request; the name appears in the failure of a request sent without a marshaller.</summary>
        ISelectMethod BuildRequest(string name);
    }

    public interface IFluentRestClient : IExtendableFluentRestClient, IDisposable
    {
    }

    public interface IFluentRestClientFactory
    {
        IFluentRestClient Create(IRestClientPipelineBuilder builder, RestClientOptions options);
    }

    public interface ISelectMethod
    {
        IBuildRequest GET { get; }

        IBuildRequest POST { get; }

        IBuildRequest PUT { get; }
    }

    public interface IBuildRequest
    {
        /// <summary>Appends one path segment as given: the caller encodes it.</summary>
        IBuildRequest AddPathFragment(string fragment);

        /// <summary>Takes a URL that the service returned, resolved against the base URL.</summary>
        IBuildRequest AddRelativeUrl(string url);

        /// <summary>Adds name=value to the query as given; a null value is left out.</summary>
        IBuildRequest QueryItem(string name, object value);

        IInvoke SendingNoBody { get; }

        IInvoke SendingJsonBody(object body);
    }

    public interface IInvoke
    {
        /// <summary>A null value is left out.</summary>
        IInvoke WithHeader(string name, object value);

        IInvoke WithProperties(IDictionary<string, object> properties);

        /// <summary>A failed answer throws the exception that the marshaller makes of it.</summary>
        IInvoke WithExceptionOnFailure(IExceptionMarshaller marshaller);

        Task<JsonResponse<T>> GetResponseAsync<T>(CancellationToken cancellationToken = default);

        Task<StringResponse> GetResponseAsStringAsync(CancellationToken cancellationToken = default);

        Task<EmptyResponse> SendAsync(CancellationToken cancellationToken = default);
    }

    public class EmptyResponse
    {
        public HttpStatusCode StatusCode { get; set; }
    }

    public class StringResponse : EmptyResponse
    {
        public string Body { get; set; }
    }

    public class JsonResponse<T> : EmptyResponse
    {
        public T Body { get; set; }
    }
}
