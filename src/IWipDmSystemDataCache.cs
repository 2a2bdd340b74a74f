/*
 * Supplies SystemData from a cache, and ClearCache discards the cached value.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client
{
    public interface IWipDmSystemDataCache
    {
        Task<SystemData> GetCachedSystemData(CancellationToken ct = default);
        void ClearCache();
    }
}
