using Autodesk.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.WipDm.Client
{
    // A class that is used as an option bucket to specify a custom middleware pipeline. 
    public class WipDmBareOptions
    {
        // The rest client options (mostly just the base url)
        public RestClientOptions RestClientOptions { get; set; } = new RestClientOptions();
        // An optional middleware pipeline builder instance.
        public IRestClientPipelineBuilder Builder { get; set; } = null;
    }
}
