// Stand-in for the document-management service: system data, folders, their contents, jobs and
// policies.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.WipDm.Client.Entities;
using Autodesk.WipDm.Client.Entities.Internal;

namespace WipDmService
{
    public static class Folders
    {
        public static void Map(Routes routes)
        {
            routes.Get("system", c => new SystemData
            {
                BuildNumber = "stand-in",
                WipEnvironment = "local",
                OssBucketName = c.Store.OssBucketName,
                MaxObjectLimit = c.Store.MaxObjectLimit,
                DefaultPageLimit = c.Store.DefaultPageLimit,
                MaxPageLimit = c.Store.DefaultPageLimit * 5,
                MaxFolderContentsPageLimit = c.Store.DefaultPageLimit * 5,
                MaxQueryRelationshipsResults = c.Store.MaxObjectLimit
            });
            routes.Post("folders", c => c.Body<List<Folder>>().Select(folder => Add(c, folder)).ToList());
            routes.Put("folders", c => c.Body<List<Folder>>().Select(folder => Update(c, folder)).ToList());
            routes.Post("folders/delete", c =>
            {
                var urns = c.Body<DeleteFoldersRequestForSerialization>().Folders.Select(f => c.Store.Folder(f.Urn).Urn).ToList();
                c.Store.CheckLimit(urns.Count);
                foreach (var urn in urns) Remove(c.Store, urn);
                return null;
            });
            routes.Get("folders/{urn}", c => c.Store.Folder(c.Urn()));
            routes.Get("folders/{urn}/parents", c => Parents(c.Store, c.Store.Folder(c.Urn())));
            routes.Post("folders/{urn}/paths", c => GetOrCreatePath(c, c.Store.Folder(c.Urn()), c.Query("path") ?? ""));
            routes.Get("folders/{urn}/contents", c =>
            {
                var urn = c.Store.Folder(c.Urn()).Urn;
                var hidden = c.QueryBool("includeHidden");
                return Contents(c.Store, Items(c.Store, urn, hidden), c.QueryInt("offset"), c.QueryInt("limit"),
                    $"folders/{Store.Encode(urn)}/contents?includeHidden={(hidden ? "true" : "false")}&");
            });
            routes.Post("folders/{urn}/contents/query", c =>
            {
                var urn = c.Store.Folder(c.Urn()).Urn;
                var query = c.Body<QueryFolderContentsRequest>();
                return Contents(c.Store, Query(Items(c.Store, urn, false), query), query.Offset, query.Limit,
                    $"folders/{Store.Encode(urn)}/contents/query?");
            });
            routes.Post("folders/move", c =>
            {
                var urns = c.Body<List<string>>();
                c.Store.CheckLimit(urns.Count);
                var target = c.Store.Folder(c.Query("targetUrn"));
                return urns.Select(urn => Move(c, c.Store.Folder(urn), target, c.QueryBool("overwritePolicies"))).ToList();
            });
            routes.Post("folders/{urn}/copy", c =>
            {
                var source = c.Store.Folder(c.Urn());
                var target = c.Store.Folder(c.Query("targetUrn"));
                var name = c.Query("newName") ?? source.Name;
                CheckOutside(c.Store, source, target);
                CheckName(c.Store, target.Urn, name, null);
                var copy = Copy(c, source, target.Urn, name, c.Query("newTitle") ?? (c.Query("newName") != null ? name : source.Title));
                return new CopyFolderResponse { CopiedFolder = copy, JobId = c.Store.Job(JobType.FolderCopy, c).Id };
            });
            routes.Get("jobs/{id}", c => c.Store.JobMap.TryGetValue(c.Route("id"), out var job)
                ? job
                : throw new ServiceError(404, "JOB_DOES_NOT_EXIST", $"No job '{c.Route("id")}'."));
            routes.Post("policies/{policyId}/assign", c => c.Body<List<string>>().Select(urn =>
            {
                var policies = Policies(c.Store, urn);
                if (!policies.Contains(c.Route("policyId"))) policies.Add(c.Route("policyId"));
                return new NodeJob { EntityUrn = urn, JobId = c.Store.Job(JobType.FolderUpdatePolicies, c).Id };
            }).ToList());
            routes.Get("policies/{urn}", c => Policies(c.Store, c.Urn()));
        }

        private static List<string> Policies(Store store, string urn)
        {
            if (store.Find(urn) == null) throw Store.NodeMissing(urn);
            return store.PolicyMap.TryGetValue(urn, out var policies) ? policies : store.PolicyMap[urn] = new List<string>();
        }

        public static IEnumerable<Folder> Children(Store store, string urn) =>
            store.FolderMap.Values.Where(f => f.ParentFolderUrn == urn).ToList();

        private static void CheckName(Store store, string parentUrn, string name, string exceptUrn)
        {
            if (string.IsNullOrEmpty(name))
                throw new ServiceError(400, "GEN_INVALID_REQUEST", "A folder needs a name.");
            if (Children(store, parentUrn).Any(f => f.Urn != exceptUrn && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new ServiceError(409, "CONTAINER_CHILD_NAME_EXISTS", $"'{name}' is already used in this folder.");
        }

        /// <summary>Gives the folder and all below it the path of their names from the top.</summary>
        private static void SetPath(Store store, Folder folder)
        {
            folder.Path = (folder.ParentFolderUrn != null ? store.Folder(folder.ParentFolderUrn).Path : "") + "/" + folder.Name;
            foreach (var child in Children(store, folder.Urn)) SetPath(store, child);
        }

        private static Folder Add(Call c, Folder folder)
        {
            if (folder.ParentFolderUrn != null) c.Store.Folder(folder.ParentFolderUrn);
            CheckName(c.Store, folder.ParentFolderUrn, folder.Name, null);
            folder.Urn = c.Store.NewUrn("fs.folder:co");
            folder.Title ??= folder.Name;
            folder.Hidden ??= false;
            Store.Created(folder, c);
            c.Store.FolderMap[folder.Urn] = folder;
            SetPath(c.Store, folder);
            return folder;
        }

        public static Folder Update(Call c, Folder change)
        {
            var folder = c.Store.Folder(change.Urn);
            if (change.Name != null)
            {
                CheckName(c.Store, folder.ParentFolderUrn, change.Name, folder.Urn);
                folder.Name = change.Name;
            }
            folder.Title = change.Title ?? folder.Title;
            folder.Hidden = change.Hidden ?? folder.Hidden;
            Store.Modified(folder, c);
            SetPath(c.Store, folder);
            return folder;
        }

        /// <summary>Removes the folder with all that it holds.</summary>
        private static void Remove(Store store, string urn)
        {
            foreach (var child in Children(store, urn)) Remove(store, child.Urn);
            foreach (var entry in store.LineageMap.Values.Where(e => e.Lineage.ParentFolderUrn == urn).ToList()) Files.Purge(store, entry);
            foreach (var file in store.StaticMap.Values.Where(s => s.ParentFolderUrn == urn).ToList()) store.StaticMap.Remove(file.Urn);
            store.FolderMap.Remove(urn);
            store.PolicyMap.Remove(urn);
        }

        private static List<Folder> Parents(Store store, Folder folder)
        {
            var parents = new List<Folder>();
            for (var urn = folder.ParentFolderUrn; urn != null; urn = store.Folder(urn).ParentFolderUrn)
                parents.Insert(0, store.Folder(urn));
            return parents;
        }

        private static GetOrCreateFolderPathResponse GetOrCreatePath(Call c, Folder folder, string path)
        {
            var created = new List<EntityLocation>();
            var existing = new List<EntityLocation>();
            foreach (var name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var child = Children(c.Store, folder.Urn).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                folder = child ?? Add(c, new Folder { Name = name, ParentFolderUrn = folder.Urn });
                (child != null ? existing : created).Add(new EntityLocation { EntityUrn = folder.Urn, Path = folder.Path });
            }
            return new GetOrCreateFolderPathResponse { Folder = folder, CreatedFolders = created, ExistingFolders = existing };
        }

        /// <summary>What a folder holds, folders first; hidden items only when asked for.</summary>
        public static List<object> Items(Store store, string urn, bool includeHidden) =>
            Children(store, urn).Where(f => includeHidden || f.Hidden != true).Cast<object>()
                .Concat(store.StaticMap.Values.Where(s => s.ParentFolderUrn == urn))
                .Concat(store.LineageMap.Values
                    .Where(e => !e.Deleted && e.Tip != null && e.Lineage.ParentFolderUrn == urn && (includeHidden || e.Lineage.Hidden != true))
                    .Select(e => Store.Pair(e, e.Tip)))
                .ToList();

        public static string NameOf(object item) => item switch
        {
            Folder folder => folder.Name,
            StaticFile file => file.Name,
            VersionAndLineage pair => pair.VersionedFile.Name,
            _ => null
        };

        public static string UrnOf(object item) => item switch
        {
            Folder folder => folder.Urn,
            StaticFile file => file.Urn,
            VersionAndLineage pair => pair.VersionedFile.Urn,
            _ => null
        };

        /// <summary>Applies the filter criteria on the name property and sorts by name; other criteria are left out.</summary>
        private static List<object> Query(List<object> items, QueryFolderContentsRequest query)
        {
            var criteria = (query.FilterCriteria ?? Enumerable.Empty<QueryFolderContentsFilterCriteria>())
                .Where(f => IsName(f.Property) && (f.Operator == QueryFolderContentsOperator.Equals || f.Operator == QueryFolderContentsOperator.EqualsCaseInsensitive))
                .ToList();
            bool Matches(object item, QueryFolderContentsFilterCriteria f) => string.Equals(NameOf(item), f.Value,
                f.Operator == QueryFolderContentsOperator.Equals ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            var matching = items.Where(item => criteria.Count == 0 || (query.QueryConjunction == QueryConjunction.Or
                ? criteria.Any(f => Matches(item, f))
                : criteria.All(f => Matches(item, f))));
            var sort = query.SortCriteria?.FirstOrDefault(s => IsName(s.Property));
            if (sort != null)
                matching = sort.SortDirection == SortDirection.Descending
                    ? matching.OrderByDescending(NameOf, StringComparer.OrdinalIgnoreCase)
                    : matching.OrderBy(NameOf, StringComparer.OrdinalIgnoreCase);
            return matching.ToList();
        }

        private static bool IsName(PropertyDescriptor property) => string.Equals(property?.Name, "name", StringComparison.OrdinalIgnoreCase);

        private static GetFolderContentsResponse Contents(Store store, List<object> items, int? offset, int? limit, string query)
        {
            var page = store.Page(items, offset, limit, query, out var info);
            return new GetFolderContentsResponse
            {
                Folders = page.OfType<Folder>().ToList(),
                StaticFiles = page.OfType<StaticFile>().ToList(),
                VersionedFiles = page.OfType<VersionAndLineage>().ToList(),
                Statics = new List<Static>(),
                Relationships = new List<Relationship>(),
                SortedUrns = page.Select(UrnOf).ToList(),
                Page = info,
                TotalCount = items.Count
            };
        }

        private static void CheckOutside(Store store, Folder folder, Folder target)
        {
            for (var urn = target.Urn; urn != null; urn = store.Folder(urn).ParentFolderUrn)
                if (urn == folder.Urn) throw new ServiceError(400, "GEN_INVALID_REQUEST", "A folder can't go into itself.");
        }

        private static MoveFolderJob Move(Call c, Folder folder, Folder target, bool overwritePolicies)
        {
            CheckOutside(c.Store, folder, target);
            CheckName(c.Store, target.Urn, folder.Name, folder.Urn);
            folder.ParentFolderUrn = target.Urn;
            Store.Modified(folder, c);
            SetPath(c.Store, folder);
            if (overwritePolicies) c.Store.PolicyMap[folder.Urn] = new List<string>(Policies(c.Store, target.Urn));
            return new MoveFolderJob { EntityUrn = folder.Urn, JobId = c.Store.Job(JobType.FolderMove, c).Id };
        }

        /// <summary>Copies the folder with all that it holds under the parent.</summary>
        private static Folder Copy(Call c, Folder source, string parentUrn, string name, string title)
        {
            var copy = Store.Copy<Folder>(source);
            copy.ParentFolderUrn = parentUrn;
            copy.Name = name;
            copy.Title = title;
            copy.Urn = c.Store.NewUrn("fs.folder:co");
            Store.Created(copy, c);
            c.Store.FolderMap[copy.Urn] = copy;
            SetPath(c.Store, copy);
            foreach (var child in Children(c.Store, source.Urn)) Copy(c, child, copy.Urn, child.Name, child.Title);
            foreach (var entry in c.Store.LineageMap.Values.Where(e => !e.Deleted && e.Lineage.ParentFolderUrn == source.Urn).ToList()) Files.CopyLineage(c, entry, copy.Urn);
            foreach (var file in c.Store.StaticMap.Values.Where(s => s.ParentFolderUrn == source.Urn).ToList()) Files.AddStatic(c, Store.Copy<StaticFile>(file)).ParentFolderUrn = copy.Urn;
            return copy;
        }
    }
}
