using Autodesk.Http.DevPortal;

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// Makes WIP DM clients; CreateBare builds one from the rest client options and a middleware
    /// pipeline builder.
    /// </summary>
    public interface IWipDmClientFactory : IOAuth2ClientFactory<IWipDmClient>
    {
    }
}
