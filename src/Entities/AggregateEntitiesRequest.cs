/*
 * Request carrying a collection of aggregate entities, each with its own operations.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class AggregateEntitiesRequest : WipRequest
    {
        public ICollection<AggregateEntity> Entities { get; set; }
    }
}
