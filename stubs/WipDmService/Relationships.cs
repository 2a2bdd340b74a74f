// Stand-in for the document-management service: relationships between entities.
using System.Collections.Generic;
using System.Linq;
using Autodesk.WipDm.Client.Entities;

namespace WipDmService
{
    public static class Relationships
    {
        public static void Map(Routes routes)
        {
            routes.Post("relationships", c =>
            {
                var relationships = c.Body<List<Relationship>>();
                c.Store.CheckLimit(relationships.Count);
                Save(c.Store, relationships);
                return null;
            });
            routes.Put("relationships", c =>
            {
                var relationships = c.Body<List<Relationship>>();
                foreach (var relationship in relationships)
                    if (!c.Store.RelationshipList.Any(r => SameKey(r, relationship)))
                        throw new ServiceError(404, "REL_DOES_NOT_EXIST", $"No relationship {relationship}.");
                Save(c.Store, relationships);
                return null;
            });
            routes.Post("relationships/delete", c =>
            {
                var relationships = c.Body<List<Relationship>>();
                c.Store.RelationshipList.RemoveAll(r => relationships.Any(d => SameKey(r, d)));
                return null;
            });
            routes.Post("relationships/count", c =>
            {
                var query = c.Body<CountRelationships>();
                return query.StartNodeUrns.ToDictionary(urn => urn,
                    urn => Matching(c.Store, urn, query.Direction, query.RelationshipTypes, query.EntityTypes).Count());
            });
            routes.Post("relationships/query", c =>
            {
                var query = c.Body<RelationshipQuery>();
                return Matching(c.Store, query).ToList();
            });
            routes.Post("relationships/query2", c =>
            {
                var query = c.Body<RelationshipQuery>();
                c.Store.CheckLimit(query.StartNodeUrns.Count);
                return Results(c.Store, query);
            });
            routes.Get("relationships/{urn}", c => Results(c.Store, new RelationshipQuery
            {
                StartNodeUrns = new HashSet<string> { c.Urn() },
                Direction = c.QueryEnum<RelationshipQueryDirection>("includes")
            }));
        }

        private static bool SameKey(Relationship a, Relationship b) => a.FromUrn == b.FromUrn && a.ToUrn == b.ToUrn && a.Type == b.Type;

        /// <summary>Stores each relationship, one per (fromUrn, toUrn, type), with temporary URNs replaced by the created ones.</summary>
        public static List<Relationship> Save(Store store, IEnumerable<Relationship> relationships, Dictionary<string, string> temp = null)
        {
            var saved = new List<Relationship>();
            foreach (var relationship in relationships ?? Enumerable.Empty<Relationship>())
            {
                if (temp != null && temp.TryGetValue(relationship.FromUrn, out var from)) relationship.FromUrn = from;
                if (temp != null && temp.TryGetValue(relationship.ToUrn, out var to)) relationship.ToUrn = to;
                store.RelationshipList.RemoveAll(r => SameKey(r, relationship));
                store.RelationshipList.Add(relationship);
                saved.Add(relationship);
            }
            return saved;
        }

        private static IEnumerable<Relationship> Matching(Store store, RelationshipQuery query) =>
            query.StartNodeUrns.SelectMany(urn => Matching(store, urn, query.Direction, query.RelationshipTypes, query.EntityTypes)).Distinct();

        /// <summary>
        /// CHILDREN are the relationships from the start node, PARENTS those to it, BOTH (or no
        /// direction) either; non-empty type lists filter by relationship type and by the kind of
        /// entity at the other end.
        /// </summary>
        private static IEnumerable<Relationship> Matching(Store store, string start, RelationshipQueryDirection? direction,
            IEnumerable<RelationshipType> types, IEnumerable<EntityType> entityTypes) =>
            store.RelationshipList.Where(r =>
                ((direction != RelationshipQueryDirection.Parents && r.FromUrn == start) ||
                 (direction != RelationshipQueryDirection.Children && r.ToUrn == start)) &&
                (types == null || !types.Any() || types.Contains(r.Type)) &&
                (entityTypes == null || !entityTypes.Any() || entityTypes.Cast<EntityType?>().Contains(Kind(store, r.FromUrn == start ? r.ToUrn : r.FromUrn))));

        private static EntityType? Kind(Store store, string urn) => store.Find(urn) switch
        {
            Folder _ => EntityType.Folder,
            StaticFile _ => EntityType.Static,
            VersionAndLineage _ when store.LineageOrNull(urn) != null => EntityType.Lineage,
            VersionAndLineage _ => EntityType.VersionedFile,
            _ => null
        };

        /// <summary>The matching relationships with the entities at their other ends.</summary>
        private static RelationshipQueryResults Results(Store store, RelationshipQuery query)
        {
            var relationships = Matching(store, query).ToList();
            var found = store.Group(relationships
                .Select(r => query.StartNodeUrns.Contains(r.FromUrn) ? r.ToUrn : r.FromUrn)
                .Distinct().ToList());
            found.Relationships.AddRange(relationships);
            return found.As<RelationshipQueryResults>();
        }
    }
}
