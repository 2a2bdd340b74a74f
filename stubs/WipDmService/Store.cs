// Stand-in for the document-management service: what it holds in memory, and the rules shared by
// its endpoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Autodesk.WipDm.Client.Entities;
using Newtonsoft.Json;

namespace WipDmService
{
    /// <summary>A lineage with its versions; its file URN names every version as file?version=n.</summary>
    public class LineageEntry
    {
        public Lineage Lineage { get; set; }

        public string FileUrn { get; set; }

        public int LastVersion { get; set; }

        /// <summary>Deleted lineages are out of sight until they are purged.</summary>
        public bool Deleted { get; set; }

        public List<VersionedFile> Versions { get; } = new List<VersionedFile>();

        public VersionedFile Tip => Versions.LastOrDefault();
    }

    /// <summary>Entities found by URN, grouped by kind, in the order asked for.</summary>
    public class Found
    {
        public List<Folder> Folders { get; } = new List<Folder>();

        public List<VersionAndLineage> VersionedFiles { get; } = new List<VersionAndLineage>();

        public List<Static> Statics { get; } = new List<Static>();

        public List<StaticFile> StaticFiles { get; } = new List<StaticFile>();

        public List<Relationship> Relationships { get; } = new List<Relationship>();

        public List<string> SortedUrns { get; } = new List<string>();

        public long TotalCount => SortedUrns.Count;

        /// <summary>The same lists in one of the service's answers of this shape.</summary>
        public T As<T>() => Store.Copy<T>(this);
    }

    public class Store
    {
        private int _lastId;

        public Store(int maxObjectLimit, int defaultPageLimit, string ossBucketName)
        {
            MaxObjectLimit = maxObjectLimit;
            DefaultPageLimit = defaultPageLimit;
            OssBucketName = ossBucketName;
        }

        public int MaxObjectLimit { get; }

        public int DefaultPageLimit { get; }

        public string OssBucketName { get; }

        public Dictionary<string, Folder> FolderMap { get; } = new Dictionary<string, Folder>();

        public Dictionary<string, LineageEntry> LineageMap { get; } = new Dictionary<string, LineageEntry>();

        /// <summary>Every stored version by its URN, beside its lineage's list.</summary>
        public Dictionary<string, VersionedFile> VersionMap { get; } = new Dictionary<string, VersionedFile>();

        /// <summary>Statics; one that a move placed in a folder is a static file.</summary>
        public Dictionary<string, StaticFile> StaticMap { get; } = new Dictionary<string, StaticFile>();

        public List<Relationship> RelationshipList { get; } = new List<Relationship>();

        public Dictionary<string, GetJobResponse> JobMap { get; } = new Dictionary<string, GetJobResponse>();

        public Dictionary<string, List<string>> PolicyMap { get; } = new Dictionary<string, List<string>>();

        public string NewUrn(string kind) => $"urn:adsk.wipstub:{kind}.{NewId()}";

        public string NewId() => (++_lastId).ToString(CultureInfo.InvariantCulture);

        public static T Copy<T>(object value) =>
            JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, ServiceContract.Settings), ServiceContract.Settings);

        public static ServiceError NodeMissing(string urn) =>
            new ServiceError(404, "STORAGE_NODE_DOES_NOT_EXIST", $"No node '{urn}'.");

        public void CheckLimit(int count)
        {
            if (count > MaxObjectLimit)
                throw new ServiceError(400, "GEN_TOO_MANY_OBJECTS", $"{count} objects asked for, more than the limit of {MaxObjectLimit}.");
        }

        public Folder Folder(string urn) =>
            urn != null && FolderMap.TryGetValue(urn, out var folder) ? folder : throw NodeMissing(urn);

        public LineageEntry LineageOrNull(string urn) =>
            urn != null && LineageMap.TryGetValue(urn, out var entry) && !entry.Deleted ? entry : null;

        public LineageEntry Lineage(string urn) =>
            LineageOrNull(urn) ?? throw new ServiceError(404, "LIN_NOT_FOUND", $"No lineage '{urn}'.");

        public VersionedFile Version(string urn) =>
            urn != null && VersionMap.TryGetValue(urn, out var version) ? version : throw new ServiceError(404, "VER_DOES_NOT_EXIST", $"No version '{urn}'.");

        public static VersionAndLineage Pair(LineageEntry entry, VersionedFile version) =>
            new VersionAndLineage { Lineage = entry.Lineage, VersionedFile = version };

        /// <summary>The stored node of any kind with that URN (a lineage's through its tip), or null.</summary>
        public object Find(string urn)
        {
            if (urn == null) return null;
            if (FolderMap.TryGetValue(urn, out var folder)) return folder;
            if (StaticMap.TryGetValue(urn, out var staticFile)) return staticFile;
            if (VersionMap.TryGetValue(urn, out var version)) return Pair(LineageMap[version.LineageUrn], version);
            var entry = LineageOrNull(urn);
            return entry?.Tip != null ? Pair(entry, entry.Tip) : null;
        }

        /// <summary>The entity whose properties a URN names: a lineage's own, not its tip's.</summary>
        public Entity FindEntity(string urn)
        {
            var entry = LineageOrNull(urn);
            if (entry != null) return entry.Lineage;
            var node = Find(urn);
            return node is VersionAndLineage pair ? pair.VersionedFile : (Entity)node;
        }

        public Found Group(IEnumerable<string> urns)
        {
            var found = new Found();
            foreach (var urn in urns)
            {
                switch (Find(urn))
                {
                    case Folder folder: found.Folders.Add(folder); break;
                    case VersionAndLineage pair: found.VersionedFiles.Add(pair); break;
                    case StaticFile file when file.ParentFolderUrn != null: found.StaticFiles.Add(file); break;
                    case StaticFile file: found.Statics.Add(Copy<Static>(file)); break;
                    default: continue;
                }
                found.SortedUrns.Add(urn);
            }
            return found;
        }

        /// <summary>Removes the relationships that touch any of the URNs, and gives them back.</summary>
        public List<Relationship> Unlink(ICollection<string> urns)
        {
            var removed = RelationshipList.Where(r => urns.Contains(r.FromUrn) || urns.Contains(r.ToUrn)).ToList();
            RelationshipList.RemoveAll(removed.Contains);
            return removed;
        }

        public static void Created(Node node, Call call)
        {
            node.CreateTime = call.Now;
            node.CreateUserId = call.UserId;
            node.CreateUserName = call.UserName;
            Modified(node, call);
        }

        public static void Modified(Node node, Call call)
        {
            node.LastModifiedTime = call.Now;
            node.LastModifiedUserId = call.UserId;
            node.LastModifiedUserName = call.UserName;
        }

        /// <summary>A job that the call has done: it ends as it starts.</summary>
        public GetJobResponse Job(JobType type, Call call)
        {
            var job = new GetJobResponse
            {
                Id = NewId(),
                JobType = type,
                JobState = JobState.Available,
                CreateTime = call.Now,
                EndTime = call.Now,
                UserId = call.UserId
            };
            JobMap[job.Id] = job;
            return job;
        }

        /// <summary>
        /// One page of the items; the page's nextUrl is the query, relative to the base URL, that
        /// fetches the next one, and null on the last.
        /// </summary>
        public List<T> Page<T>(IList<T> items, int? offset, int? limit, string query, out PageInfo page)
        {
            var from = Math.Max(offset ?? 0, 0);
            var size = limit > 0 ? limit.Value : DefaultPageLimit;
            page = new PageInfo
            {
                Offset = from,
                Limit = size,
                NextUrl = from + size < items.Count ? $"{query}offset={from + size}&limit={size}" : null
            };
            return items.Skip(from).Take(size).ToList();
        }

        public static string Encode(string urn) => WebUtility.UrlEncode(urn);
    }
}
