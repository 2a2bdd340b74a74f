using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// A URN which serves as an external reference. Statics represent URNs that have no API endpoint.
    /// </summary>
    public class Static : Node
    {
    }
}
