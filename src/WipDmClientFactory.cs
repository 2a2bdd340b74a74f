/*
 * Builds WipDm clients for the OAuth2 factory base: the CreateBare override turns the options and
 * pipeline builder it receives into a fluent REST client and wraps it, with its own typed logger,
 * in a WipDmClient.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Fluent;
using Autodesk.Http.Pipeline;
using Microsoft.Extensions.Logging;

namespace Autodesk.WipDm.Client
{
    public class WipDmClientFactory : OAuth2ClientFactoryBase<IWipDmClient>, IWipDmClientFactory
    {
        public WipDmClientFactory(IServiceProvider serviceProvider, ILoggerFactory loggerFactory,
            IFluentRestClientFactory fluentRestClientFactory) : base(serviceProvider, false)
        {
            // Both dependencies are checked before being stored, because every later CreateBare
            // call relies on them.
            Check.IsNotNull(loggerFactory, nameof(loggerFactory));
            Check.IsNotNull(fluentRestClientFactory, nameof(fluentRestClientFactory));
            _fluentRestClientFactory = fluentRestClientFactory;
            _loggerFactory = loggerFactory;
        }

        /// <summary>
        /// Each call makes a new fluent REST client from the given builder and options and a new
        /// logger, so nothing is shared or cached between clients.
        /// </summary>
        public override IWipDmClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder) =>
            new WipDmClient(_loggerFactory.CreateLogger<WipDmClient>(),
                _fluentRestClientFactory.Create(builder, options));

        private readonly IFluentRestClientFactory _fluentRestClientFactory;
        private readonly ILoggerFactory _loggerFactory;
    }
}
