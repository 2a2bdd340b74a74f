// Stand-in for the document-management service: versioned files, lineages, statics, moves and
// storage URLs.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.WipDm.Client.Entities;
using Autodesk.WipDm.Client.Entities.Internal;

namespace WipDmService
{
    public static class Files
    {
        public static void Map(Routes routes)
        {
            routes.Post("versionedfiles", c =>
            {
                var request = c.Body<CreateVersionedFilesRequest>();
                foreach (var pair in request.VersionsAndLineages.Where(p => p.Lineage?.Urn != null)) CheckUnlocked(c, c.Store.Lineage(pair.Lineage.Urn));
                var temp = new Dictionary<string, string>();
                var created = request.VersionsAndLineages.Select(pair => AddVersion(c, pair, temp)).ToList();
                return new CreateVersionedFilesResponse
                {
                    LineageAndVersions = created,
                    Relationships = Relationships.Save(c.Store, request.Relationships, temp),
                    AggregateResults = request.AggregateEntities?.Count > 0 ? Entities.Aggregate(c, request.AggregateEntities) : null,
                    Errors = new List<PartialError>()
                };
            });
            routes.Put("versionedfiles", c =>
            {
                var detail = c.Body<UpdateVersionedFilesRequest>().VersionedFileDetail;
                return new UpdateVersionedFilesResponse
                {
                    LineageAndVersions = detail.LineageAndVersions.Select(pair => UpdateVersion(c, pair.VersionedFile)).ToList(),
                    Relationships = Relationships.Save(c.Store, detail.Relationships),
                    AggregateResults = detail.AggregateEntities?.Count > 0 ? Entities.Aggregate(c, detail.AggregateEntities) : null
                };
            });
            routes.Post("versionedfiles/delete", c =>
            {
                var versions = c.Body<DeleteVersionedFilesRequestForSerialization>().VersionedFiles.Select(v => c.Store.Version(v.Urn)).ToList();
                foreach (var version in versions)
                {
                    var entry = c.Store.LineageMap[version.LineageUrn];
                    entry.Versions.Remove(version);
                    entry.Lineage.TipVersionUrn = entry.Tip?.Urn;
                    c.Store.VersionMap.Remove(version.Urn);
                }
                c.Store.Unlink(versions.Select(v => v.Urn).ToList());
                return null;
            });
            routes.Get("versionedfiles/{urn}", c =>
            {
                var version = c.Store.Version(c.Urn());
                return new GetVersionedFileInfo { VersionedFile = version, Lineage = c.Store.LineageMap[version.LineageUrn].Lineage };
            });
            routes.Get("versionedfiles/{urn}/designdescription", c =>
            {
                var version = c.Store.Version(c.Urn());
                var lineage = c.Store.LineageMap[version.LineageUrn].Lineage;
                return $"{version.Name}, version {version.VersionNumber} of {lineage.Title ?? lineage.Urn}: " +
                       $"{version.MimeType ?? "no mime type"}, {version.FileSize ?? 0} bytes, stored at {version.StorageUrn ?? "no storage"}, " +
                       $"created by {version.CreateUserName ?? version.CreateUserId ?? "nobody"} at {version.CreateTime:u}";
            });
            routes.Get("lineages/{urn}", c =>
            {
                var entry = c.Store.Lineage(c.Urn());
                return Store.Pair(entry, entry.Tip ?? throw new ServiceError(404, "VER_DOES_NOT_EXIST", $"Lineage '{entry.Lineage.Urn}' has no versions."));
            });
            routes.Get("lineages/{urn}/versions", c =>
            {
                var entry = c.Store.Lineage(c.Urn());
                var descending = c.QueryEnum<SortDirection>("sort") == SortDirection.Descending;
                var versions = descending ? entry.Versions.AsEnumerable().Reverse().ToList() : entry.Versions;
                var page = c.Store.Page(versions, c.QueryInt("offset"), c.QueryInt("limit"),
                    $"lineages/{Store.Encode(entry.Lineage.Urn)}/versions?sort={(descending ? "DESC" : "ASC")}&", out var info);
                return new GetLineageVersionsResponse { Versions = page, Page = info };
            });
            routes.Put("lineages", c =>
            {
                var request = c.Body<UpdateLineagesRequest>();
                return new UpdateLineagesResponse
                {
                    Lineages = request.Lineages.Select(lineage => UpdateLineage(c, lineage)).ToList(),
                    Relationships = Relationships.Save(c.Store, request.Relationships)
                };
            });
            routes.Post("lineages/delete", c =>
            {
                var entries = c.Body<DeleteLineagesRequestForSerialization>().Lineages.Select(l => c.Store.Lineage(l.Urn)).Distinct().ToList();
                c.Store.CheckLimit(entries.Count);
                var deleted = new DeleteLineagesResponse
                {
                    VersionedFiles = entries.SelectMany(e => e.Versions).ToList(),
                    SortedUrns = entries.Select(e => e.Lineage.Urn).ToList(),
                    Relationships = c.Store.Unlink(entries.SelectMany(e => e.Versions.Select(v => v.Urn)).Concat(entries.Select(e => e.Lineage.Urn)).ToList()),
                    Folders = new List<Folder>(),
                    Statics = new List<Static>(),
                    StaticFiles = new List<StaticFile>(),
                    TotalCount = entries.Count
                };
                foreach (var entry in entries)
                {
                    entry.Deleted = true;
                    foreach (var version in entry.Versions) c.Store.VersionMap.Remove(version.Urn);
                }
                return deleted;
            });
            routes.Post("lineages/purge", c =>
            {
                var entries = c.Body<List<string>>().Select(urn => c.Store.LineageMap.TryGetValue(urn, out var entry)
                    ? entry
                    : throw new ServiceError(404, "LIN_NOT_FOUND", $"No lineage '{urn}'.")).ToList();
                return new PurgeLineagesResponse
                {
                    JobDetails = entries.Select(entry =>
                    {
                        Purge(c.Store, entry);
                        return new JobInfo { EntityUrn = entry.Lineage.Urn, JobId = c.Store.Job(JobType.EntityPurge, c).Id };
                    }).ToList()
                };
            });
            routes.Post("statics", c =>
            {
                var request = c.Body<CreateStaticsRequest>();
                var temp = new Dictionary<string, string>();
                var statics = request.Statics.Select(s =>
                {
                    var created = AddStatic(c, Store.Copy<StaticFile>(s));
                    if (s.TempUrn != null) temp[s.TempUrn] = created.Urn;
                    return Store.Copy<Static>(created);
                }).ToList();
                return new CreateStaticsResponse { Statics = statics, Relationships = Relationships.Save(c.Store, request.Relationships, temp) };
            });
            routes.Post("statics/delete", c =>
            {
                var urns = c.Body<DeleteStaticsRequestForSerialization>().Statics
                    .Select(s => c.Store.StaticMap.ContainsKey(s.Urn ?? "") ? s.Urn : throw Store.NodeMissing(s.Urn)).ToList();
                c.Store.CheckLimit(urns.Count);
                foreach (var urn in urns) c.Store.StaticMap.Remove(urn);
                return c.Store.Unlink(urns);
            });
            routes.Post("move", c =>
            {
                var request = c.Body<MoveObjectsRequest>();
                c.Store.CheckLimit(request.StaticFiles?.Count ?? 0);
                c.Store.CheckLimit(request.VersionedFiles?.Count ?? 0);
                var errors = new List<PartialError>();
                var statics = new List<StaticFile>();
                var versions = new List<VersionAndLineage>();
                foreach (var item in request.StaticFiles ?? new List<StaticFile>())
                {
                    if (!c.Store.StaticMap.TryGetValue(item.Urn ?? "", out var file) || !c.Store.FolderMap.ContainsKey(item.ParentFolderUrn ?? ""))
                    {
                        errors.Add(MoveError(item.Urn, item.ParentFolderUrn));
                        continue;
                    }
                    file.ParentFolderUrn = item.ParentFolderUrn;
                    Store.Modified(file, c);
                    statics.Add(file);
                }
                foreach (var item in request.VersionedFiles ?? new List<VersionAndLineage>())
                {
                    var urn = item.Lineage?.Urn ?? item.VersionedFile?.LineageUrn;
                    var entry = c.Store.LineageOrNull(urn);
                    if (entry?.Tip == null || !c.Store.FolderMap.ContainsKey(item.Lineage?.ParentFolderUrn ?? ""))
                    {
                        errors.Add(MoveError(urn, item.Lineage?.ParentFolderUrn));
                        continue;
                    }
                    entry.Lineage.ParentFolderUrn = item.Lineage.ParentFolderUrn;
                    Store.Modified(entry.Lineage, c);
                    versions.Add(Store.Pair(entry, entry.Tip));
                }
                return new MoveObjectsResponse { StaticFiles = statics, VersionedFiles = versions, Errors = errors };
            });
            routes.Post("filestore/urn", c =>
            {
                var request = c.Body<CreateFileStoreUrnRequest>();
                return $"urn:adsk.objects:os.object:{c.Store.OssBucketName}/{c.Store.NewId()}-{request.FileName}";
            });
            routes.Post("downloadurl/{urn}", c =>
            {
                var version = c.Store.Version(c.Urn());
                return $"{c.BaseUrl}download/{Store.Encode(version.StorageUrn ?? "")}{c.QueryString}";
            });
        }

        private static PartialError MoveError(string urn, string parentFolderUrn) => new PartialError
        {
            Urn = urn,
            ErrorCode = "STORAGE_NODE_DOES_NOT_EXIST",
            HttpErrorCode = 404,
            Message = $"No item '{urn}' or no folder '{parentFolderUrn}'."
        };

        /// <summary>A lineage that another user reserved takes no change from this one.</summary>
        private static void CheckUnlocked(Call c, LineageEntry entry)
        {
            if (entry.Lineage.Reserved == true && entry.Lineage.ReservedUserId != c.UserId)
                throw new ServiceError(409, "LOCK_LINEAGE_VERSION_LOCKED", $"Lineage '{entry.Lineage.Urn}' is reserved by {entry.Lineage.ReservedUserId}.");
        }

        /// <summary>A new lineage where the pair's lineage has no URN, else the next version of the one it names.</summary>
        private static VersionAndLineage AddVersion(Call c, VersionAndLineage pair, Dictionary<string, string> temp)
        {
            var entry = pair.Lineage?.Urn != null ? c.Store.Lineage(pair.Lineage.Urn) : AddLineage(c, pair.Lineage ?? new Lineage());
            var version = pair.VersionedFile;
            version.VersionNumber = ++entry.LastVersion;
            version.Urn = $"{entry.FileUrn}?version={version.VersionNumber}";
            version.LineageUrn = entry.Lineage.Urn;
            version.Name ??= entry.Tip?.Name;
            Store.Created(version, c);
            entry.Versions.Add(version);
            entry.Lineage.TipVersionUrn = version.Urn;
            Store.Modified(entry.Lineage, c);
            c.Store.VersionMap[version.Urn] = version;
            if (pair.Lineage?.TempUrn != null) temp[pair.Lineage.TempUrn] = entry.Lineage.Urn;
            if (version.TempUrn != null) temp[version.TempUrn] = version.Urn;
            return Store.Pair(entry, version);
        }

        private static LineageEntry AddLineage(Call c, Lineage lineage)
        {
            c.Store.Folder(lineage.ParentFolderUrn);
            lineage.Urn = c.Store.NewUrn("dm.lineage");
            Store.Created(lineage, c);
            var entry = new LineageEntry { Lineage = lineage, FileUrn = c.Store.NewUrn("fs.file:vf") };
            c.Store.LineageMap[lineage.Urn] = entry;
            return entry;
        }

        private static VersionAndLineage UpdateVersion(Call c, VersionedFile change)
        {
            var version = c.Store.Version(change.Urn);
            version.Name = change.Name ?? version.Name;
            version.Title = change.Title ?? version.Title;
            version.MimeType = change.MimeType ?? version.MimeType;
            version.StorageUrn = change.StorageUrn ?? version.StorageUrn;
            version.FileSize = change.FileSize ?? version.FileSize;
            version.FileType = change.FileType ?? version.FileType;
            version.TranslationPayload = change.TranslationPayload ?? version.TranslationPayload;
            version.States = change.States ?? version.States;
            if (change.StorageType != StorageType.Unsupported) version.StorageType = change.StorageType;
            Store.Modified(version, c);
            return Store.Pair(c.Store.LineageMap[version.LineageUrn], version);
        }

        private static Lineage UpdateLineage(Call c, Lineage change)
        {
            var entry = c.Store.Lineage(change.Urn);
            var lineage = entry.Lineage;
            lineage.Title = change.Title ?? lineage.Title;
            lineage.Hidden = change.Hidden ?? lineage.Hidden;
            if (change.Reserved.HasValue)
            {
                CheckUnlocked(c, entry);
                lineage.Reserved = change.Reserved;
                lineage.ReservedUserId = change.Reserved.Value ? change.ReservedUserId ?? c.UserId : null;
                lineage.ReservedUserName = change.Reserved.Value ? change.ReservedUserName ?? c.UserName : null;
                lineage.ReservedTime = change.Reserved.Value ? c.Now : (DateTimeOffset?)null;
            }
            Store.Modified(lineage, c);
            return lineage;
        }

        /// <summary>Removes the lineage, its versions and what relates to them for good.</summary>
        public static void Purge(Store store, LineageEntry entry)
        {
            foreach (var version in entry.Versions) store.VersionMap.Remove(version.Urn);
            store.Unlink(entry.Versions.Select(v => v.Urn).Append(entry.Lineage.Urn).ToList());
            store.LineageMap.Remove(entry.Lineage.Urn);
            store.PolicyMap.Remove(entry.Lineage.Urn);
        }

        /// <summary>A new lineage in the folder with copies of all the entry's versions.</summary>
        public static void CopyLineage(Call c, LineageEntry entry, string parentFolderUrn)
        {
            var lineage = Store.Copy<Lineage>(entry.Lineage);
            lineage.ParentFolderUrn = parentFolderUrn;
            var copy = AddLineage(c, lineage);
            foreach (var version in entry.Versions)
                AddVersion(c, new VersionAndLineage { Lineage = copy.Lineage, VersionedFile = Store.Copy<VersionedFile>(version) }, new Dictionary<string, string>());
        }

        public static StaticFile AddStatic(Call c, StaticFile file)
        {
            file.Urn = c.Store.NewUrn("fs.static");
            Store.Created(file, c);
            c.Store.StaticMap[file.Urn] = file;
            return file;
        }
    }
}
