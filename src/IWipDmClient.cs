/*
 * Declares the service operations. Each one takes a request object and a cancellation token, which
 * defaults to none. The result type depends on the reply: JsonResponse<T> when a JSON body is
 * parsed into T, EmptyResponse when there is no body, and StringResponse when the body is a single
 * string. The client extends IDisposable, so a caller must dispose it when finished.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.Fluent;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// Interface for the Vault Design Data Management service
    /// </summary>
    public interface IWipDmClient : IDisposable
    {
        /// <summary>
        /// Lineage operations: fetch one lineage, delete, purge or update lineages, and list their
        /// versions.
        /// </summary>
        Task<JsonResponse<VersionAndLineage>> GetLineage(GetLineageRequest request, CancellationToken cancellationToken = default);
        Task<JsonResponse<DeleteLineagesResponse>> DeleteLineages(DeleteLineagesRequest request, CancellationToken cancellationToken = default);
        Task<JsonResponse<PurgeLineagesResponse>> PurgeLineages(PurgeLineagesRequest request, CancellationToken cancellationToken = default);
        Task<JsonResponse<UpdateLineagesResponse>> UpdateLineages(Entities.UpdateLineagesRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<GetLineageVersionsResponse>> GetLineageVersions(GetLineageVersionsRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Takes a GetNextPageRequest but returns the same type as GetLineageVersions, so a caller
        /// makes the first call and then fetches each later page here.
        /// </summary>
        Task<JsonResponse<GetLineageVersionsResponse>> GetLineageVersionsPage(GetNextPageRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Creating and updating versioned files returns typed results, but deleting them returns
        /// only EmptyResponse.
        /// </summary>
        Task<JsonResponse<CreateVersionedFilesResponse>> CreateVersionedFiles(CreateVersionedFilesRequest request, CancellationToken cancellationToken = default);
        Task<JsonResponse<UpdateVersionedFilesResponse>> UpdateVersionedFiles(UpdateVersionedFilesRequest request, CancellationToken cancellationToken = default);
        Task<EmptyResponse> DeleteVersionedFiles(DeleteVersionedFilesRequest request, CancellationToken cancellationToken = default);
        Task<JsonResponse<GetVersionedFileInfo>> GetVersionedFile(GetVersionedFileRequest request, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns the design description as a raw string, not as a parsed object.
        /// </summary>
        Task<StringResponse> GetDesignDescription(GetDesignDescriptionRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Create, update and delete of relationships return EmptyResponse, so the caller gets no
        /// relationship data back.
        /// </summary>
        Task<EmptyResponse> CreateRelationships(CreateRelationshipsRequest request, CancellationToken cancellationToken = default);
        Task<EmptyResponse> UpdateRelationships(UpdateRelationshipsRequest request, CancellationToken cancellationToken = default);
        Task<EmptyResponse> DeleteRelationships(DeleteRelationshipsRequest request, CancellationToken cancellationToken = default);
        /// <summary>
        /// CountRelationshipsResponseConverter reads its response type from a JSON object that maps
        /// URNs to counts.
        /// </summary>
        Task<JsonResponse<CountRelationshipsResponse>> CountRelationships(CountRelationshipsRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<RelationshipQueryResults>> QueryRelationships(QueryRelationshipsRequest request, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns a plain list of Relationship rather than the RelationshipQueryResults wrapper
        /// used by QueryRelationships.
        /// </summary>
        Task<JsonResponse<List<Relationship>>> QueryRelationshipsLight(QueryRelationshipsLightRequest request, CancellationToken cancellationToken = default);
        Task<JsonResponse<RelationshipQueryResults>> GetRelationships(GetRelationshipsRequest request, CancellationToken cancellationToken = default);
        /// <summary>
        /// The only call with no request object, because system data takes no parameters.
        /// </summary>
        Task<JsonResponse<SystemData>> GetSystemData(CancellationToken cancellationToken = default);
        /// <summary>
        /// Folder reads: a single folder, a path resolved or created as needed, and the parent
        /// chain.
        /// </summary>
        Task<JsonResponse<Folder>> GetFolder(GetFolderRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<GetOrCreateFolderPathResponse>> GetOrCreateFolderPath(GetOrCreateFolderPathRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<IEnumerable<Folder>>> GetFolderParents(GetFolderParentsRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<GetFolderContentsResponse>> QueryFolderContents(QueryFolderContentsRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<GetFolderContentsResponse>> GetFolderContents(GetFolderContentsRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Paged follow-up for GetFolderContents and QueryFolderContents, which share
        /// GetFolderContentsResponse.
        /// </summary>
        Task<JsonResponse<GetFolderContentsResponse>> GetFolderContentsPage(GetNextPageRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<List<Folder>>> CreateFolders(Entities.CreateFoldersRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<List<Folder>>> UpdateFolders(Entities.UpdateFoldersRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Deleting folders returns no body, while create and update return the folders involved.
        /// </summary>
        Task<EmptyResponse> DeleteFolders(Entities.DeleteFoldersRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Moving folders returns one MoveFolderJob per move rather than the moved folders.
        /// </summary>
        Task<JsonResponse<List<MoveFolderJob>>> MoveFolders(Entities.MoveFoldersRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<GetJobResponse>> GetJob(GetJobRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<CopyFolderResponse>> CopyFolder(CopyFolderRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<MoveObjectsResponse>> MoveObjects(MoveObjectsRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Returns the new file store URN as a plain string.
        /// </summary>
        Task<StringResponse> CreateFileStoreUrn(CreateFileStoreUrnRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Returns the download URL as a plain string.
        /// </summary>
        Task<StringResponse> GetDownloadUrl(GetDownloadUrlRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<List<AggregateResult>>> AggregateEntities(AggregateEntitiesRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<GetEntitiesResponse>> GetEntities(GetEntitiesRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// The result is a dictionary keyed by string, with one EntityVariant for each entry.
        /// </summary>
        Task<JsonResponse<Dictionary<string, EntityVariant>>> GetEntitiesByPath(GetEntitiesByPathRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<RenameEntityResponse>> RenameEntity(RenameEntityRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<CreateStaticsResponse>> CreateStatics(Entities.CreateStaticsRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Deleting statics returns a list of Relationship values, unlike the other delete calls.
        /// </summary>
        Task<JsonResponse<IEnumerable<Relationship>>> DeleteStatics(DeleteStaticsRequest request, CancellationToken ctx = default(CancellationToken));
        /// <summary>
        /// Returns NodeJob entries rather than the updated folders.
        /// </summary>
        Task<JsonResponse<List<NodeJob>>> AssignPolicy(AssignPolicyRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<IEnumerable<string>>> GetPolicies(GetPoliciesRequest request, CancellationToken ctx = default(CancellationToken));
        Task<JsonResponse<UpdateEntitiesPropertiesResponse>> UpdateEntitiesProperties(Entities.UpdateEntitiesPropertiesRequest request, CancellationToken ctx = default);
    }
}
