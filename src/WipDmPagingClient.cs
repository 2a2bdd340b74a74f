/*
 * Wraps an IWipDmClient so callers get whole results from calls that the service limits by page or
 * by object count. The listing methods (GetFolderContents, GetLineageVersions,
 * QueryFolderContents) fetch a page, append it, and keep fetching while the response names a next
 * page. The batch methods read MaxObjectLimit from the shared IWipDmSystemDataCache and split the
 * input into chunks of that size. They send all chunks concurrently with Task.WhenAll and merge
 * the responses in chunk order, and on any failure they clear the cache and rethrow.
 * GetPreviousVersion first tries a direct lookup by versioned URN and otherwise scans the
 * lineage's versions in descending order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Extensions.Collections;
using Autodesk.Http.Fluent;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client
{
    /// <inheritdoc/>
    public class WipDmPagingClient : IWipDmPagingClient
    {
        /// <summary>
        /// Performs each single service call; every method here calls it once per page or once per
        /// chunk.
        /// </summary>
        private readonly IWipDmClient wipDmClient;
        /// <summary>
        /// Supplies the system data whose MaxObjectLimit sets the chunk size for the batch methods,
        /// and is cleared by them when any chunk call fails.
        /// </summary>
        private readonly IWipDmSystemDataCache wipDmSystemDataCache;

        /// <summary>
        /// Stores both services as given with no null check, so a null argument surfaces only when
        /// a method first uses it.
        /// </summary>
        public WipDmPagingClient(IWipDmClient wipDmClient, IWipDmSystemDataCache wipDmSystemDataCache)
        {
            this.wipDmClient = wipDmClient;
            this.wipDmSystemDataCache = wipDmSystemDataCache;
        }

        /// <inheritdoc/>
        public async Task<FolderContents> GetFolderContents(GetFolderContentsRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var folders = new List<Folder>();
            var staticFiles = new List<StaticFile>();
            var versionFiles = new List<VersionAndLineage>();

            // The first page comes from the caller's own request; later pages are fetched by URL
            // alone, with Impersonation and RequestId copied so every page call carries the same
            // values.
            var response = await wipDmClient.GetFolderContents(request, ctx).ConfigureAwait(false);
            folders.AddRange(response.Body.Folders);
            staticFiles.AddRange(response.Body.StaticFiles);
            versionFiles.AddRange(response.Body.VersionedFiles);

            // A null Page or a null NextUrl both end the loop, so a single-page result costs
            // exactly one call. Pages are appended in the order received: pages of 100, 100 and 30
            // folders yield one list of 230.
            while (response.Body.Page?.NextUrl != null)
            {
                response = await wipDmClient.GetFolderContentsPage(new GetNextPageRequest
                {
                    Impersonation = request.Impersonation,
                    PageUrl = response.Body.Page.NextUrl,
                    RequestId = request.RequestId
                }, ctx).ConfigureAwait(false);

                folders.AddRange(response.Body.Folders);
                staticFiles.AddRange(response.Body.StaticFiles);
                versionFiles.AddRange(response.Body.VersionedFiles);
            }

            // The result holds new lists filled by AddRange, not the lists from any response.
            return new FolderContents
            {
                Folders = folders,
                StaticFiles = staticFiles,
                VersionedFiles = versionFiles
            };
        }

        /// <inheritdoc/>
        public async Task<EmptyResponse> DeleteFolders(DeleteFoldersRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            // System data is read before the try block, so a failure to fetch it propagates
            // without clearing the cache.
            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // Splits the URNs into chunks of at most MaxObjectLimit: 250 URNs with a limit of
                // 100 give chunks of 100, 100 and 50. Each chunk gets its own request that copies
                // the delete flags, Impersonation and RequestId. Select is lazy, so the calls
                // start when Task.WhenAll enumerates it. Each chunk is loaded into a HashSet, so
                // duplicates within one chunk collapse.
                var tasks = request.FolderUrns.Chunk(systemData.MaxObjectLimit)
                    .Select(chunk =>
                        wipDmClient.DeleteFolders(new DeleteFoldersRequest
                        {
                            FolderUrns = new HashSet<string>(chunk),
                            ForceDelete = request.ForceDelete,
                            CascadeDelete = request.CascadeDelete,
                            Impersonation = request.Impersonation,
                            RequestId = request.RequestId
                        }, ctx));

                // All chunk calls run concurrently. Awaiting WhenAll rethrows the first failure
                // only after every task has finished, and chunks that succeeded stay applied.
                await Task.WhenAll(tasks).ConfigureAwait(false);

                // Reached only after every chunk call has succeeded.
                return new EmptyResponse();
            }
            catch (Exception)
            {
                // Any chunk failure clears the cached system data and then rethrows the exception
                // unchanged, so the stack trace is kept.
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }
        
        /// <inheritdoc/>
        public async Task<DeleteLineagesResponse> DeleteLineages(DeleteLineagesRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // Same chunking as DeleteFolders, carrying ForceDelete but no cascade flag.
                var tasks = request.LineageUrns.Chunk(systemData.MaxObjectLimit).Select(chunk =>
                    wipDmClient.DeleteLineages(new DeleteLineagesRequest
                    {
                        LineageUrns = new HashSet<string>(chunk),
                        ForceDelete = request.ForceDelete,
                        Impersonation = request.Impersonation,
                        RequestId = request.RequestId
                    }, ctx));

                // WhenAll returns responses in chunk order, not completion order, so the merged
                // lists below follow the chunk order of the input.
                var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

                var folders = new List<Folder>();
                var statics = new List<Static>();
                var staticFiles = new List<StaticFile>();
                var versions = new List<VersionedFile>();
                var relationships = new List<Relationship>();
                var sortedUrns = new List<string>();
                long? totalCount = default;
                long? filteredCount = default;

                // Every collection is null-checked, so a chunk response that omits one adds
                // nothing instead of failing the merge.
                foreach (var response in responses)
                {
                    if (response.Body.Folders != null) folders.AddRange(response.Body.Folders);
                    if (response.Body.Statics != null) statics.AddRange(response.Body.Statics);
                    if (response.Body.StaticFiles != null) staticFiles.AddRange(response.Body.StaticFiles);
                    if (response.Body.VersionedFiles != null) versions.AddRange(response.Body.VersionedFiles);
                    if (response.Body.Relationships != null) relationships.AddRange(response.Body.Relationships);
                    if (response.Body.SortedUrns != null) sortedUrns.AddRange(response.Body.SortedUrns);
                    // A count stays null until some response carries one, and then the counts add
                    // up. Counts of 40, none and 10 give 50, while no counts at all leave null
                    // rather than 0.
                    if (response.Body.TotalCount.HasValue) totalCount = (totalCount ?? 0) + response.Body.TotalCount;
                    if (response.Body.FilteredCount.HasValue)
                        filteredCount = (filteredCount ?? 0) + response.Body.FilteredCount;
                }

                return new DeleteLineagesResponse
                {
                    Folders = folders,
                    Statics = statics,
                    StaticFiles = staticFiles,
                    VersionedFiles = versions,
                    SortedUrns = sortedUrns,
                    Relationships = relationships,
                    TotalCount = totalCount,
                    FilteredCount = filteredCount
                };
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<Relationship>> DeleteStatics(DeleteStaticsRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                var tasks = request.StaticUrns.Chunk(systemData.MaxObjectLimit).Select(chunk =>
                    wipDmClient.DeleteStatics(new DeleteStaticsRequest
                    {
                        StaticUrns = new HashSet<string>(chunk),
                        ForceDelete = request.ForceDelete,
                        Impersonation = request.Impersonation,
                        RequestId = request.RequestId
                    }, ctx));

                // Each response body is itself a relationship list.
                var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

                var relationships = new List<Relationship>();

                // The lists are concatenated in chunk order with no de-duplication.
                foreach (var response in responses) relationships.AddRange(response.Body);

                return relationships;
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<IList<VersionedFile>> GetLineageVersions(GetLineageVersionsRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            // The returned list is always a new one, and is empty if no page had versions.
            var versions = new List<VersionedFile>();

            var response = await wipDmClient.GetLineageVersions(request, ctx).ConfigureAwait(false);
            versions.AddRange(response.Body.Versions);

            // Same page-following loop as GetFolderContents, gathering a single list of versions
            // in the order the service returns them.
            while (response.Body.Page?.NextUrl != null)
            {
                response = await wipDmClient.GetLineageVersionsPage(new GetNextPageRequest
                {
                    Impersonation = request.Impersonation,
                    PageUrl = response.Body.Page.NextUrl,
                    RequestId = request.RequestId
                }, ctx).ConfigureAwait(false);

                versions.AddRange(response.Body.Versions);
            }

            return versions;
        }

        /// <inheritdoc/>
        public async Task<Maybe<VersionedFile>> GetPreviousVersion(GetPreviousVersionRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));
            // CurrentVersion must be present because both lookup paths read its number, Urn and
            // LineageUrn.
            Check.IsNotNull(request.CurrentVersion, nameof(request.CurrentVersion));

            // VersionNumber must be set; if it is null, reading Value throws
            // InvalidOperationException.
            var currentVersionNumber = request.CurrentVersion.VersionNumber!.Value;
            // Version 1 has no predecessor, so null is returned without any service call.
            if (currentVersionNumber == 1) return (VersionedFile)null;

            // RemoveEmptyEntries drops the empty piece around a leading or trailing '?', so the
            // direct path is taken only when there is text both before and after a '?'.
            var urnParts = request.CurrentVersion.Urn.ToString().Split(new[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
            // If the passed in urn already contains the version number ("urn:dfs.file:dbxid:fileid?version=xyz"), we can get the one we need directly
            if (urnParts.Length >= 2)
            {
                // The new URN keeps only the text before the first '?' and uses
                // currentVersionNumber rather than the query text. For base?version=7 with
                // VersionNumber 7 it asks for base?version=6, and any further query text is
                // dropped.
                var potentialPreviousVersionUrn = $"{urnParts[0]}?version={currentVersionNumber - 1}";

                try
                {
                    var previousVersionGetResponse = await wipDmClient.GetVersionedFile(
                    new GetVersionedFileRequest
                    {
                        Impersonation = request.Impersonation,
                        RequestId = request.RequestId,
                        Urn = potentialPreviousVersionUrn
                    }, ctx).ConfigureAwait(false);

                    // Whatever VersionedFile the service returns is passed back as is, including
                    // null.
                    return previousVersionGetResponse.Body.VersionedFile;
                }
                catch (WipDmException)
                {
                    // The previous version doesn't exist under that urn; fall back to iterating over the versions.
                }
            }

            // Otherwise we have to iterate over the versions until we find the version we need
            var response = await wipDmClient.GetLineageVersions(new GetLineageVersionsRequest
            {
                Urn = request.CurrentVersion.LineageUrn,
                Impersonation = request.Impersonation,
                Sort = SortDirection.Descending,
                RequestId = request.RequestId
            }, ctx).ConfigureAwait(false);

            // Reached when the URN carries no query part or when the direct lookup threw
            // WipDmException; other exceptions from that lookup propagate. The loop ends only by
            // returning a found version, or null once the pages run out.
            while (true)
            {
                // Picks the highest number below the current one on this page. With current 5, a
                // page of 9, 8, 7 yields nothing, and a next page of 6, 4, 3 yields 4. Take(1)
                // means SingleOrDefault returns null for an empty page and never throws on several
                // matches.
                var version = response.Body.Versions
                    .Where(x => x.VersionNumber!.Value < currentVersionNumber)
                    .OrderByDescending(x => x.VersionNumber!.Value)
                    .Take(1)
                    .SingleOrDefault();

                // If the service honours the requested descending sort, the first page that holds
                // any lower number also holds the nearest one, so the search stops there.
                if (version != null)
                {
                    return version;
                }
                else
                {
                    // No lower version anywhere in the lineage ends the search with null.
                    if (response.Body.Page?.NextUrl == null)
                    {
                        return (VersionedFile)null;
                    }

                    // The next page is requested by URL, carrying the same Impersonation and
                    // RequestId as the first call.
                    response = await wipDmClient.GetLineageVersionsPage(new GetNextPageRequest
                    {
                        Impersonation = request.Impersonation,
                        PageUrl = response.Body.Page.NextUrl,
                        RequestId = request.RequestId
                    }, ctx).ConfigureAwait(false);
                }

            }
        }

        /// <inheritdoc/>
        public async Task<FolderContents> QueryFolderContents(QueryFolderContentsRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var folders = new List<Folder>();
            var staticFiles = new List<StaticFile>();
            var versionFiles = new List<VersionAndLineage>();

            // The first call uses the caller's request exactly as given.
            var response = await wipDmClient.QueryFolderContents(request, ctx).ConfigureAwait(false);
            folders.AddRange(response.Body.Folders);
            staticFiles.AddRange(response.Body.StaticFiles);
            versionFiles.AddRange(response.Body.VersionedFiles);

            // NextUrl only signals that more pages remain. The next page is fetched by moving
            // Offset past the current page, not by following the URL.
            while (response.Body.Page?.NextUrl != null)
            {
                // The caller's request object is changed in place. A page with limit 50 at offset
                // 100 makes the next call ask for limit 50 at offset 150, and after return the
                // request holds the last page's values.
                request.Limit = response.Body.Page.Limit;
                request.Offset = response.Body.Page.Offset + response.Body.Page.Limit;
                response = await wipDmClient.QueryFolderContents(request, ctx).ConfigureAwait(false);

                folders.AddRange(response.Body.Folders);
                staticFiles.AddRange(response.Body.StaticFiles);
                versionFiles.AddRange(response.Body.VersionedFiles);
            }

            return new FolderContents
            {
                Folders = folders,
                StaticFiles = staticFiles,
                VersionedFiles = versionFiles
            };
        }

        /// <inheritdoc/>
        public async Task<GetEntitiesResponse> GetEntities(GetEntitiesRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var folders = new List<Folder>();
            var statics = new List<Static>();
            var staticFiles = new List<StaticFile>();
            var versionFiles = new List<VersionAndLineage>();
            var relationships = new List<Relationship>();
            var sortedUrns = new List<string>();
            long? totalCount = default;
            long? filteredCount = default;

            // As in the delete methods, this is read outside the try block, so a failed read does
            // not clear the cache.
            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // One GetEntities call per chunk of URNs. The merge below does not null-check
                // collections, so a null collection in any response makes AddRange throw
                // ArgumentNullException, which also clears the cache.
                var tasks = request.Urns.Chunk(systemData.MaxObjectLimit)
                    .Select(urnsChunk => wipDmClient.GetEntities(new GetEntitiesRequest
                    {
                        Urns = new HashSet<string>(urnsChunk),
                        Impersonation = request.Impersonation,
                        RequestId = request.RequestId
                    }, ctx));

                var responses = await Task.WhenAll(tasks).ConfigureAwait(false);
                
                foreach (var response in responses)
                {
                    folders.AddRange(response.Body.Folders);
                    statics.AddRange(response.Body.Statics);
                    staticFiles.AddRange(response.Body.StaticFiles);
                    versionFiles.AddRange(response.Body.VersionedFiles);
                    relationships.AddRange(response.Body.Relationships);
                    sortedUrns.AddRange(response.Body.SortedUrns);

                    // Counts are summed as in DeleteLineages and stay null if no response has one.
                    if (response.Body.TotalCount.HasValue) totalCount = (totalCount ?? 0) + response.Body.TotalCount.Value;
                    if (response.Body.FilteredCount.HasValue)
                        filteredCount = (filteredCount ?? 0) + response.Body.FilteredCount.Value;
                }

                return new GetEntitiesResponse
                {
                    Folders = folders,
                    Statics = statics,
                    StaticFiles = staticFiles,
                    VersionedFiles = versionFiles,
                    SortedUrns = sortedUrns,
                    Relationships = relationships,
                    TotalCount = totalCount,
                    FilteredCount = filteredCount
                };
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<Dictionary<string, EntityVariant>> GetEntitiesByPath(GetEntitiesByPathRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // Every chunk request carries the same StartingFolderUrn, and only the set of
                // paths differs between chunks.
                var tasks = request.Paths.Chunk(systemData.MaxObjectLimit)
                    .Select(chunk => wipDmClient.GetEntitiesByPath(new GetEntitiesByPathRequest
                    {
                        StartingFolderUrn = request.StartingFolderUrn,
                        Paths = new HashSet<string>(chunk),
                        Impersonation = request.Impersonation,
                        RequestId = request.RequestId
                    }, ctx));

                var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

                var entitiesByPath = new Dictionary<string, EntityVariant>();

                // Entries are merged through the indexer, so a key present in more than one
                // response keeps the value from the later chunk in input order, where Add would
                // throw instead.
                foreach (var response in responses)
                    response.Body.ToList()
                        .ForEach(x => { entitiesByPath[x.Key] = x.Value; });

                return entitiesByPath;
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<RelationshipQueryResults> QueryRelationships(QueryRelationshipsRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var folders = new List<Folder>();
            var statics = new List<Static>();
            var staticFiles = new List<StaticFile>();
            var versionFiles = new List<VersionAndLineage>();
            var relationships = new List<Relationship>();
            var sortedUrns = new List<string>();
            long? totalCount = default;
            long? filteredCount = default;

            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // Only the start nodes are chunked; every other query setting is copied unchanged
                // onto each chunk's new query object.
                var tasks = request.Query.StartNodeUrns.Chunk(systemData.MaxObjectLimit)
                    .Select(urnsChunk =>
                    {
                        // Each chunk gets its own copy of the caller's query, so the caller's
                        // StartNodeUrns stay as they were.
                        var query = new QueryRelationshipsRequest
                        {
                            Impersonation = request.Impersonation,
                            Query = new RelationshipQuery
                            {
                                Algorithm = request.Query.Algorithm,
                                Direction = request.Query.Direction,
                                HistoricalTime = request.Query.HistoricalTime,
                                Recursion = request.Query.Recursion,
                                RelationshipTypes = request.Query.RelationshipTypes,
                                EntityTypes = request.Query.EntityTypes
                            },
                            RequestId = request.RequestId
                        };
                        
                        // Each chunk's start nodes go into a new HashSet, so duplicates within a
                        // chunk collapse.
                        query.Query.StartNodeUrns = new HashSet<string>(urnsChunk);
                        
                        return wipDmClient.QueryRelationships(query, ctx);
                    }).ToList();

                // ToList has already started every chunk call before this await; the merge that
                // follows matches GetEntities, including the count sums.
                var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

                foreach (var response in responses)
                {
                    folders.AddRange(response.Body.Folders);
                    statics.AddRange(response.Body.Statics);
                    staticFiles.AddRange(response.Body.StaticFiles);
                    versionFiles.AddRange(response.Body.VersionedFiles);
                    relationships.AddRange(response.Body.Relationships);
                    sortedUrns.AddRange(response.Body.SortedUrns);

                    if (response.Body.TotalCount.HasValue) totalCount = (totalCount ?? 0) + response.Body.TotalCount.Value;
                    if (response.Body.FilteredCount.HasValue)
                        filteredCount = (filteredCount ?? 0) + response.Body.FilteredCount.Value;
                }

                return new RelationshipQueryResults
                {
                    Folders = folders,
                    Statics = statics,
                    StaticFiles = staticFiles,
                    VersionedFiles = versionFiles,
                    SortedUrns = sortedUrns,
                    Relationships = relationships,
                    TotalCount = totalCount,
                    FilteredCount = filteredCount
                };
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }
        
        /// <inheritdoc/>
        public async Task<EmptyResponse> CreateRelationships(CreateRelationshipsRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // Relationships in a chunk go into a HashSet, so duplicates within one chunk
                // collapse under Relationship's own equality, while a duplicate split across
                // chunks is sent twice.
                var tasks = request.Relationships.Chunk(systemData.MaxObjectLimit)
                    .Select(chunk =>
                        wipDmClient.CreateRelationships(new CreateRelationshipsRequest
                        {
                            Relationships = new HashSet<Relationship>(chunk),
                            Impersonation = request.Impersonation,
                            RequestId = request.RequestId
                        }, ctx));

                await Task.WhenAll(tasks).ConfigureAwait(false);

                return new EmptyResponse();
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<List<MoveFolderJob>> MoveFolders(MoveFoldersRequest request, CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));

            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // Each chunk is assigned to SourceFolderUrns directly, without the copy into a new
                // set that the other batch methods make.
                var tasks = request.SourceFolderUrns.Chunk(systemData.MaxObjectLimit)
                    .Select(chunk =>
                        wipDmClient.MoveFolders(
                            new MoveFoldersRequest
                            {
                                SourceFolderUrns = chunk,
                                TargetUrn = request.TargetUrn,
                                OverwritePolicies = request.OverwritePolicies,
                                Impersonation = request.Impersonation,
                                RequestId = request.RequestId
                            }, ctx));

                var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

                var jobs = new List<MoveFolderJob>();

                // Jobs from all chunks are concatenated into one list in chunk order.
                foreach (var response in responses)
                    jobs.AddRange(response.Body);

                return jobs;
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<MoveObjectsResponse> MoveObjects(MoveObjectsRequest request,
            CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));
            
            var systemData = await wipDmSystemDataCache.GetCachedSystemData(ctx).ConfigureAwait(false);

            try
            {
                // Static and versioned files are chunked separately against the same limit.
                var staticFilesChunks = request.StaticFiles.Chunk(systemData.MaxObjectLimit);
                var versionedFilesChunks = request.VersionedFiles.Chunk(systemData.MaxObjectLimit);

                // Chunks are paired by position. With a limit of 100, 250 static and 120 versioned
                // files give pairs of (100, 100), (100, 20) and (50, none). A missing side becomes
                // an empty list, so one request can hold up to twice MaxObjectLimit objects in
                // total.
                var tasks = ZipWithDifferentSizes(staticFilesChunks, versionedFilesChunks, Tuple.Create)
                    .Select(chunkTuple => 
                        wipDmClient.MoveObjects(new MoveObjectsRequest
                        {
                            StaticFiles = chunkTuple.Item1 ?? new List<StaticFile>(),
                            VersionedFiles = chunkTuple.Item2 ?? new List<VersionAndLineage>(),
                            Impersonation = request.Impersonation,
                            RequestId = request.RequestId
                        }, ctx));

                var responses = await Task.WhenAll(tasks).ConfigureAwait(false);

                var staticFiles = new List<StaticFile>();
                var versionedFiles = new List<VersionAndLineage>();
                var errors = new List<PartialError>();

                foreach (var response in responses)
                {
                    staticFiles.AddRange(response.Body.StaticFiles);
                    versionedFiles.AddRange(response.Body.VersionedFiles);
                    // Only Errors is null-checked. Partial errors from every chunk are gathered
                    // into one list, so the result can report moved files and errors together.
                    if (response.Body.Errors != null) errors.AddRange(response.Body.Errors);
                }

                return new MoveObjectsResponse
                {
                    StaticFiles = staticFiles,
                    VersionedFiles = versionedFiles,
                    Errors = errors
                };
            }
            catch (Exception)
            {
                wipDmSystemDataCache.ClearCache();
                throw;
            }
        }

        // Zip an IEnumerable where the enumerators could be of different sizes
        private static IEnumerable<TResult> ZipWithDifferentSizes<TFirst, TSecond, TResult>(IEnumerable<TFirst> first,
            IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
        {
            // Both enumerators are disposed when the loop ends or when the caller stops
            // enumerating early.
            using var enumerator1 = first.GetEnumerator();
            using var enumerator2 = second.GetEnumerator();

            while (true)
            {
                // Both inputs advance on every step, and iteration ends only when both are
                // exhausted; Enumerable.Zip, by contrast, stops at the shorter input.
                var f = enumerator1.MoveNext();
                var s = enumerator2.MoveNext();
                if (!f && !s) break;

                // An exhausted side yields default, which is null for reference types, so
                // resultSelector must accept it. MoveObjects replaces that null with an empty
                // list.
                var first_ = f ? enumerator1.Current : default;
                var second_ = s ? enumerator2.Current : default;
                yield return resultSelector(first_, second_);
            }
        }
        
    }
}
