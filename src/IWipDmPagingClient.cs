/*
 * Declares a subset of the client operations that return payloads directly rather than wrapped in
 * JsonResponse. No method takes a GetNextPageRequest, so paging stays out of the caller's view.
 * For example, GetLineageVersions returns the whole IList<VersionedFile> instead of one page
 * response.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Fluent;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// An interface for the WIP DM API that will page as needed.
    /// </summary>
    /// <remarks>
    /// This is a temporary interface while the WipDmClient is retrofitted for paged responses.
    /// </remarks>
    public interface IWipDmPagingClient
    {
        /// <summary>
        /// Returns FolderContents, not the per-page GetFolderContentsResponse that the raw client
        /// returns.
        /// </summary>
        Task<FolderContents> GetFolderContents(GetFolderContentsRequest request, CancellationToken ctx = default);

        /// <summary>
        /// Still returns EmptyResponse, because the reply has no body to unwrap.
        /// </summary>
        Task<EmptyResponse> DeleteFolders(DeleteFoldersRequest request, CancellationToken ctx = default);

        Task<DeleteLineagesResponse> DeleteLineages(DeleteLineagesRequest request, CancellationToken ctx = default);

        Task<IEnumerable<Relationship>> DeleteStatics(DeleteStaticsRequest request, CancellationToken ctx = default);

        Task<IList<VersionedFile>> GetLineageVersions(GetLineageVersionsRequest request, CancellationToken ctx = default);

        /// <summary>
        /// The Maybe result lets the call report that no previous version exists without returning
        /// null.
        /// </summary>
        Task<Maybe<VersionedFile>> GetPreviousVersion(GetPreviousVersionRequest request, CancellationToken ctx = default);

        /// <summary>
        /// Returns the same FolderContents shape as GetFolderContents.
        /// </summary>
        Task<FolderContents> QueryFolderContents(QueryFolderContentsRequest request, CancellationToken ctx = default);

        Task<GetEntitiesResponse> GetEntities(GetEntitiesRequest request, CancellationToken ctx = default);

        Task<Dictionary<string, EntityVariant>> GetEntitiesByPath(GetEntitiesByPathRequest request, CancellationToken ctx = default);

        Task<RelationshipQueryResults> QueryRelationships(QueryRelationshipsRequest request, CancellationToken ctx = default);
        /// <summary>
        /// Returns EmptyResponse, because the reply has no body.
        /// </summary>
        Task<EmptyResponse> CreateRelationships(CreateRelationshipsRequest request, CancellationToken ctx = default);
        Task<List<MoveFolderJob>> MoveFolders(MoveFoldersRequest request, CancellationToken ctx = default);
        Task<MoveObjectsResponse> MoveObjects(MoveObjectsRequest request, CancellationToken ctx = default);
    }
}
