// Stand-in for the document-management service: an in-memory ASP.NET Core minimal API that keeps
// all it is given for the life of the process and answers through the library's own entities.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Autodesk.Extensions.Json.Converters;
using Autodesk.WipDm.Client;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace WipDmService
{
    public static class ServiceApp
    {
        /// <summary>
        /// Builds the service, not yet started. Settings MaxObjectLimit, DefaultPageLimit and
        /// OssBucketName come from the command line (--MaxObjectLimit 5) or configuration.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var store = new Store(
                builder.Configuration.GetValue("MaxObjectLimit", 50),
                builder.Configuration.GetValue("DefaultPageLimit", 20),
                builder.Configuration.GetValue("OssBucketName", "wipdm-stand-in"));
            var app = builder.Build();
            var routes = new Routes(app, store);
            Folders.Map(routes);
            Entities.Map(routes);
            Files.Map(routes);
            Relationships.Map(routes);
            return app;
        }
    }

    /// <summary>
    /// How the service reads and writes the entities: it takes a request that leaves out members
    /// the entities call required, and writes every such member, null or not, as the library
    /// expects of an answer.
    /// </summary>
    public class ServiceContract : DefaultContractResolver
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new ServiceContract() };

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (property.Required != Required.Default) property.NullValueHandling = NullValueHandling.Include;
            property.Required = Required.Default;
            return property;
        }
    }

    /// <summary>An answer with the service's error body.</summary>
    public class ServiceError : Exception
    {
        public ServiceError(int status, string code, string message) : base(message)
        {
            Status = status;
            Code = code;
        }

        public int Status { get; }

        public string Code { get; }
    }

    /// <summary>Maps each endpoint so that it runs under the store's lock and answers in JSON.</summary>
    public class Routes
    {
        private readonly WebApplication _app;

        public Routes(WebApplication app, Store store)
        {
            _app = app;
            Store = store;
        }

        public Store Store { get; }

        public void Get(string pattern, Func<Call, object> handler) => _app.MapGet(pattern, context => Answer(context, handler));

        public void Post(string pattern, Func<Call, object> handler) => _app.MapPost(pattern, context => Answer(context, handler));

        public void Put(string pattern, Func<Call, object> handler) => _app.MapPut(pattern, context => Answer(context, handler));

        private async Task Answer(HttpContext context, Func<Call, object> handler)
        {
            var body = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();
            int status = 200;
            object result;
            string json = null;
            try
            {
                lock (Store)
                {
                    result = handler(new Call(context, body, Store));
                    // Written under the lock, since the answer holds the stored objects.
                    if (result != null && !(result is string)) json = JsonConvert.SerializeObject(result, ServiceContract.Settings);
                }
            }
            catch (Exception e) when (e is ServiceError || e is JsonException)
            {
                var error = e as ServiceError ?? new ServiceError(400, "GEN_INVALID_REQUEST", e.Message);
                status = error.Status;
                result = json = JsonConvert.SerializeObject(new WipDmError { ErrorCode = error.Code, ErrorClass = "ApiError", Message = error.Message });
            }
            context.Response.StatusCode = result == null ? 204 : status;
            if (result != null)
            {
                context.Response.ContentType = json != null ? "application/json" : "text/plain";
                await context.Response.WriteAsync(json ?? (string)result);
            }
        }
    }

    /// <summary>One request: its body, route and query values, and the user that makes it.</summary>
    public class Call
    {
        private readonly HttpContext _context;
        private readonly string _body;

        public Call(HttpContext context, string body, Store store)
        {
            _context = context;
            _body = body;
            var name = context.Request.Headers["x-user-name-base64"].ToString();
            UserId = NullIfEmpty(context.Request.Headers["x-user-id"].ToString());
            UserName = name.Length > 0 ? Encoding.UTF8.GetString(Convert.FromBase64String(name)) : null;
            Now = DateTimeOffset.UtcNow;
            Store = store;
        }

        public Store Store { get; }

        public string UserId { get; }

        public string UserName { get; }

        public DateTimeOffset Now { get; }

        public string BaseUrl => $"{_context.Request.Scheme}://{_context.Request.Host}{_context.Request.PathBase}/";

        public T Body<T>() => JsonConvert.DeserializeObject<T>(_body, ServiceContract.Settings) ?? throw new ServiceError(400, "GEN_INVALID_REQUEST", "A body is required.");

        /// <summary>A URN from the path; one that does not begin with urn: is refused.</summary>
        public string Urn(string name = "urn")
        {
            var urn = Route(name);
            if (!urn.StartsWith("urn:", StringComparison.Ordinal)) throw new ServiceError(400, "GEN_INVALID_URN", $"'{urn}' is not a URN.");
            return urn;
        }

        /// <summary>A path segment, decoded: routing leaves an encoded slash as it came.</summary>
        public string Route(string name) => ((string)_context.Request.RouteValues[name]).Replace("%2F", "/").Replace("%2f", "/");

        public string Query(string name) => NullIfEmpty(_context.Request.Query[name].ToString());

        public int? QueryInt(string name) => int.TryParse(Query(name), out var value) ? value : (int?)null;

        public bool QueryBool(string name) => bool.TryParse(Query(name), out var value) && value;

        /// <summary>An enum from the query by the text the library gives its members.</summary>
        public T? QueryEnum<T>(string name) where T : struct =>
            Query(name) is string text ? JsonConvert.DeserializeObject<T?>(JsonConvert.ToString(text), new JsonEnumStringConverter()) : null;

        public string QueryString => _context.Request.QueryString.Value;

        private static string NullIfEmpty(string text) => string.IsNullOrEmpty(text) ? null : text;
    }
}
