using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.WipDm.Client.Entities;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    /// <summary>
    /// The stand-in service hosted in this process on a free loopback port, with the library
    /// registered against it as README tells a caller to.
    /// </summary>
    public class StandIn : IAsyncLifetime
    {
        private readonly string[] _settings;
        private WebApplication _app;

        public StandIn() : this(new string[0])
        {
        }

        protected StandIn(params string[] settings)
        {
            _settings = settings;
        }

        public string BaseUrl { get; private set; }

        /// <summary>Each request that reached the service: method, path and the headers the tests read.</summary>
        public ConcurrentQueue<(string Method, string Path, string Authorization, string RequestId)> Requests { get; } =
            new ConcurrentQueue<(string, string, string, string)>();

        public int Count(string method, string path) => Requests.Count(r => r.Method == method && r.Path == path);

        public async Task InitializeAsync()
        {
            _app = WipDmService.ServiceApp.Create(_settings.Concat(new[] { "--urls", "http://127.0.0.1:0" }).ToArray());
            _app.Use(async (context, next) =>
            {
                Requests.Enqueue((context.Request.Method, context.Request.Path.Value,
                    context.Request.Headers.Authorization.ToString(), context.Request.Headers["x-request-id"].ToString()));
                await next();
            });
            await _app.StartAsync();
            BaseUrl = _app.Urls.First();
        }

        public Task DisposeAsync() => _app.StopAsync();

        public ServiceProvider Provider(Action<IServiceCollection> register = null)
        {
            var services = new ServiceCollection();
            services.AddLogging();
            register?.Invoke(services);
            services.Configure<WipDmTwoLeggedOptions>(o => o.RestClientOptions.BaseUrl = BaseUrl);
            services.AddWipDmClientTwoLegged();
            return services.BuildServiceProvider();
        }

        public static async Task<Folder> Folder(IWipDmClient client, string name, string parentFolderUrn = null) =>
            (await client.CreateFolders(new CreateFoldersRequest
            {
                Folders = new List<Folder> { new Folder { Name = name, ParentFolderUrn = parentFolderUrn } }
            })).Body.Single();

        public static string Unique(string name) => name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    /// <summary>Tests against a stand-in, through the client and the paging client resolved as README tells.</summary>
    public abstract class ServiceTests<TStandIn> where TStandIn : StandIn
    {
        protected ServiceTests(TStandIn service)
        {
            Service = service;
            var provider = service.Provider();
            Client = provider.GetRequiredService<IWipDmClient>();
            Paging = provider.GetRequiredService<IWipDmPagingClient>();
        }

        protected TStandIn Service { get; }

        protected IWipDmClient Client { get; }

        protected IWipDmPagingClient Paging { get; }
    }

    /// <summary>The stand-in with a MaxObjectLimit of 2, so that larger batches are refused.</summary>
    public class SmallLimitStandIn : StandIn
    {
        public SmallLimitStandIn() : base("--MaxObjectLimit", "2")
        {
        }
    }
}
