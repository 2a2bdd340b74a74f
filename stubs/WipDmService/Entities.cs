// Stand-in for the document-management service: entities of any kind, by URN or by path.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.WipDm.Client.Entities;
using Action = Autodesk.WipDm.Client.Entities.Action;

namespace WipDmService
{
    public static class Entities
    {
        public static void Map(Routes routes)
        {
            routes.Post("entities/get", c =>
            {
                var urns = c.Body<List<string>>();
                c.Store.CheckLimit(urns.Count);
                return c.Store.Group(urns).As<GetEntitiesResponse>();
            });
            routes.Post("entities/paths", c =>
            {
                var request = c.Body<GetEntitiesByPathRequest>();
                c.Store.CheckLimit(request.Paths.Count);
                var start = c.Store.Folder(request.StartingFolderUrn);
                return request.Paths
                    .Select(path => (path, entity: Resolve(c.Store, start, path)))
                    .Where(x => x.entity != null)
                    .ToDictionary(x => x.path, x => x.entity);
            });
            routes.Post("entities/{urn}/rename", c => Rename(c, c.Urn(), c.Query("newName"), c.Query("newTitle"), c.Query("newLineageTitle")));
            routes.Post("entities/aggregate", c => Aggregate(c, c.Body<List<AggregateEntity>>()));
            routes.Post("entities/properties", c =>
            {
                var errors = new List<PartialError>();
                var updated = new List<string>();
                foreach (var update in c.Body<List<UpdateEntityProperties>>())
                {
                    var entity = c.Store.FindEntity(update.NodeUrn);
                    if (entity == null)
                    {
                        errors.Add(new PartialError { Urn = update.NodeUrn, ErrorCode = "STORAGE_NODE_DOES_NOT_EXIST", HttpErrorCode = 404, Message = $"No node '{update.NodeUrn}'." });
                        continue;
                    }
                    entity.Properties ??= new Dictionary<string, PropertyValue>();
                    foreach (var property in update.DeleteProperties ?? new List<PropertyDescriptor>()) entity.Properties.Remove(property.Name);
                    foreach (var property in update.UpdateProperties ?? new Dictionary<string, PropertyValue>()) entity.Properties[property.Key] = property.Value;
                    if (entity is Node node) Store.Modified(node, c);
                    updated.Add(update.NodeUrn);
                }
                var response = c.Store.Group(updated).As<UpdateEntitiesPropertiesResponse>();
                response.Errors = errors;
                return response;
            });
        }

        /// <summary>The entity that the path's names lead to below the folder, or null.</summary>
        private static EntityVariant Resolve(Store store, Folder folder, string path)
        {
            var names = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0) return new EntityVariant { Folder = folder };
            foreach (var name in names.Take(names.Length - 1))
            {
                folder = Folders.Children(store, folder.Urn).FirstOrDefault(f => Same(f.Name, name));
                if (folder == null) return null;
            }
            switch (Folders.Items(store, folder.Urn, true).FirstOrDefault(item => Same(Folders.NameOf(item), names.Last())))
            {
                case Folder child: return new EntityVariant { Folder = child };
                case StaticFile file: return new EntityVariant { StaticFile = file };
                case VersionAndLineage pair: return new EntityVariant { VersionedFile = pair };
                default: return null;
            }
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static RenameEntityResponse Rename(Call c, string urn, string name, string title, string lineageTitle)
        {
            switch (c.Store.Find(urn))
            {
                case Folder folder:
                    Folders.Update(c, new Folder { Urn = urn, Name = name, Title = title });
                    return new RenameEntityResponse { Folder = folder };
                case StaticFile file:
                    file.Name = name;
                    file.Title = title ?? file.Title;
                    Store.Modified(file, c);
                    return new RenameEntityResponse { StaticFile = file };
                case VersionAndLineage pair:
                    pair.VersionedFile.Name = name;
                    pair.VersionedFile.Title = title ?? pair.VersionedFile.Title;
                    pair.Lineage.Title = lineageTitle ?? pair.Lineage.Title;
                    Store.Modified(pair.VersionedFile, c);
                    Store.Modified(pair.Lineage, c);
                    return new RenameEntityResponse { VersionedFile = pair };
                default:
                    throw Store.NodeMissing(urn);
            }
        }

        /// <summary>
        /// One result an operation: SET_HIDDEN hides a folder or lineage (its "hidden" parameter
        /// may say false), SET_CONTENT_AVAILABLE marks a version's content available; the stand-in
        /// does not carry out the other actions and answers NOT_EXECUTED for them.
        /// </summary>
        public static List<AggregateResult> Aggregate(Call c, IEnumerable<AggregateEntity> entities)
        {
            var results = new List<AggregateResult>();
            foreach (var entity in entities)
            foreach (var operation in entity.Operations)
            {
                var result = new AggregateResult { EntityUrn = entity.EntityUrn, Operation = operation, Status = Status.Completed };
                var node = c.Store.Find(entity.EntityUrn);
                var parameters = operation.Parameters ?? new Dictionary<string, string>();
                if (node == null)
                {
                    result.Status = Status.Error;
                    result.ApiError = new ApiError { ErrorCode = "STORAGE_NODE_DOES_NOT_EXIST", ErrorClass = "ApiError", Message = $"No node '{entity.EntityUrn}'." };
                }
                else if (operation.Action == Action.SetHidden && node is Folder folder)
                    folder.Hidden = !parameters.TryGetValue("hidden", out var hidden) || bool.Parse(hidden);
                else if (operation.Action == Action.SetHidden && node is VersionAndLineage hiddenPair)
                    hiddenPair.Lineage.Hidden = !parameters.TryGetValue("hidden", out var hidden) || bool.Parse(hidden);
                else if (operation.Action == Action.SetContentAvailable && node is VersionAndLineage pair)
                    pair.VersionedFile.States = (pair.VersionedFile.States ?? Enumerable.Empty<FileState>())
                        .Where(s => s != FileState.ContentNotAvailable).Append(FileState.ContentAvailable).Distinct().ToList();
                else
                    result.Status = Status.NotExecuted;
                results.Add(result);
            }
            return results;
        }
    }
}
