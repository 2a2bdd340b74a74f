// Calls the library as its README tells a caller to:
//   dotnet run --project example -- <baseUrl> <method> '<request json>'
// <method> is a method of IWipDmClient, or of IWipDmPagingClient after "paging."; the JSON is
// read into the method's request type by its C# member names (impersonation and requestId too).
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Fluent;
using Autodesk.WipDm.Client;
using Autodesk.WipDm.Client.Entities;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: <baseUrl> <method> ['<request json>']");
    return 2;
}

var services = new ServiceCollection();
services.AddLogging();
services.Configure<WipDmTwoLeggedOptions>(o => o.RestClientOptions.BaseUrl = args[0]);
services.AddWipDmClientTwoLegged();
using var provider = services.BuildServiceProvider();

var paging = args[1].StartsWith("paging.");
var target = paging ? (object)provider.GetRequiredService<IWipDmPagingClient>() : provider.GetRequiredService<IWipDmClient>();
var method = (paging ? typeof(IWipDmPagingClient) : typeof(IWipDmClient)).GetMethod(paging ? args[1].Substring(7) : args[1]);
if (method == null)
{
    Console.Error.WriteLine($"no method {args[1]}");
    return 2;
}
var settings = new JsonSerializerSettings { ContractResolver = new RequestResolver() };

try
{
    var arguments = method.GetParameters()
        .Select(p => p.ParameterType == typeof(CancellationToken) ? CancellationToken.None : JsonConvert.DeserializeObject(args.Length > 2 ? args[2] : "{}", p.ParameterType, settings))
        .ToArray();
    var task = (Task)method.Invoke(target, arguments);
    await task;
    var result = task.GetType().GetProperty("Result").GetValue(task);
    Console.WriteLine(result switch
    {
        StringResponse text => text.Body,
        EmptyResponse _ when result.GetType().GetProperty("Body") is { } body => Indented(body.GetValue(result)),
        EmptyResponse empty => $"HTTP {(int)empty.StatusCode} {empty.StatusCode}",
        Maybe<VersionedFile> maybe => Indented(maybe.HasValue ? maybe.Value : null),
        _ => Indented(result)
    });
    return 0;
}
catch (Exception e)
{
    var error = e is TargetInvocationException { InnerException: not null } ? e.InnerException : e;
    Console.WriteLine($"{error.GetType().Name}: {error.Message}");
    return 1;
}

static string Indented(object value) => JsonConvert.SerializeObject(value, Formatting.Indented);

/// <summary>
/// Reads a request's own members by their C# names, including those it keeps off the wire, and
/// leaves out what the entities it holds don't set.
/// </summary>
class RequestResolver : DefaultContractResolver
{
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        var property = base.CreateProperty(member, memberSerialization);
        property.Required = Required.Default;
        if (typeof(WipRequest).IsAssignableFrom(member.DeclaringType))
        {
            property.Ignored = false;
            property.PropertyName = member.Name;
        }
        return property;
    }
}
