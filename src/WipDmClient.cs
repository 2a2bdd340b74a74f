/*
 * Wraps a remote data-management service behind IWipDmClient: each method turns one typed request
 * object into a single HTTP call through the injected IFluentRestClient, and returns a JSON-typed,
 * string or empty response. Each request-taking method follows the same path: guard the arguments
 * with Check, open a logging scope built from the request, pass BuildRequest a log id, a message
 * template and its arguments, add the verb, path fragments, query items and any JSON body, apply
 * WithDefaultWipDmOptions and the WipDmExceptionMarshaller, then await the response. Failures
 * reach the caller unchanged after an exception filter has handed the request to AddWipRequest.
 * The only shared state is the rest client and logger, set once in the constructor. GetSystemData
 * is the one call without a request object, scope or default options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Extensions.Json;
using Autodesk.Extensions.Logging;
using Autodesk.Http;
using Autodesk.Http.Extensions;
using Autodesk.Http.Fluent;
using Autodesk.Http.Fluent.Implementation;
using Autodesk.WipDm.Client.Entities;
using Autodesk.WipDm.Client.Entities.Internal;
using Autodesk.WipDm.Client.Logging;
using Microsoft.Extensions.Logging;

using LoggerExtensions = Autodesk.WipDm.Client.Logging.LoggerExtensions;

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// Stateless apart from the two injected dependencies, so one instance can serve concurrent
    /// calls as far as the rest client and logger allow; each method builds its own request chain
    /// and keeps nothing between calls.
    /// </summary>
    public class WipDmClient : IWipDmClient
    {
        /// <summary>
        /// Names of structured log properties. Each is spliced between braces into the message
        /// templates below, so "{" + UrnLog + "}" becomes "{WipDmUrn}". Renaming a value renames
        /// that property in every log entry that uses it.
        /// </summary>
        public static readonly string UrnLog = "WipDmUrn";
        public static readonly string NamesLog = "WipDmNames";
        public static readonly string UrnsLog = "WipDmUrns";
        public static readonly string RelUrnsLog = "WipDmTelUrns";
        public static readonly string PageUrlLog = "WipDmPageUrl";
        public static readonly string AllowMimeTypeLog = "WipDmAllowMimeType";
        /// <summary>
        /// The count names fill numeric placeholders: VfCreationCountLog receives
        /// VersionsAndLineages.Count in CreateVersionedFiles, and StaticCreationCountLog receives
        /// Statics.Count in CreateStatics.
        /// </summary>
        public static readonly string VfCreationCountLog = "WipDmVfCreationCount";
        public static readonly string StaticCreationCountLog = "WipDmStaticCreationCount";
        public static readonly string RelCreationCountLog = "WipDmRelCreationCount";
        public static readonly string RelUpdateCountLog = "WipDmRelUpdateCount";
        public static readonly string RelDeletionCountLog = "WipDmRelDeletionCount";
        /// <summary>
        /// TargetUrnLog labels the destination in MoveFolders and CopyFolder. JobIdLog labels the
        /// id in GetJob.
        /// </summary>
        public static readonly string TargetUrnLog = "WipDmTargetUrn";
        public static readonly string JobIdLog = "WipDmJobId";

        /// <summary>
        /// Owned by this instance: Dispose(true) disposes it, so the same rest client cannot be
        /// used for further calls once this object has been disposed.
        /// </summary>
        private readonly IFluentRestClient _client;
        /// <summary>
        /// Held as the non-generic ILogger although the constructor asks for
        /// ILogger&lt;WipDmClient&gt;. It is both the target of BeginScope in every request method
        /// and the first argument to BuildRequest.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Both dependencies are stored as given. No request is built or sent until one of the
        /// methods below is called.
        /// </summary>
        public WipDmClient(ILogger<WipDmClient> logger, IFluentRestClient client)
        {
            _client = client;
            _logger = logger;
        }

        #region WipClient Implementation

        /// <summary>
        /// Routes through Dispose(true), so a derived class that overrides Dispose(bool) shares one
        /// release path with callers of the public method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// With disposing false nothing is released, because the only resource held is the managed
        /// rest client, which must not be touched from a finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _client.Dispose();
            }
        }

        /// <summary>
        /// Fetches one lineage with GET lineages/{urn} and deserialises the body as
        /// VersionAndLineage. The URN is encoded by WebUtility.UrlEncode so that reserved
        /// characters stay inside one path segment: "urn:a:b" is sent as "urn%3Aa%3Ab".
        /// </summary>
        public async Task<JsonResponse<VersionAndLineage>> GetLineage(
            GetLineageRequest request
            , CancellationToken ctx
        ) {
            // The guards run before the logging scope and the try block. An invalid request
            // therefore fails before any request is built, and its exception never passes through
            // the AddWipRequest filter.
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(GetLineageRequest.Urn));

            // The scope is created from the request and stays open for the whole await. Entries
            // written while the call is built, sent and failed all carry it.
            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // BuildRequest gets the log id, a template whose placeholder name comes from
                    // UrnLog, and the URN as the matching argument. The chain then adds the verb
                    // and path, and GetResponseAsync finally sends the call. ConfigureAwait(false)
                    // resumes without the caller's synchronization context, which avoids deadlocks
                    // when a caller blocks on the task.
                    var response = await _client.BuildRequest(_logger, LogId.GetLineage, "Getting lineage {" + UrnLog + "}",
                            request.Urn)
                        .GET.AddPathFragment("lineages")
                        .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                        .SendingNoBody.WithDefaultWipDmOptions(request)
                        .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<VersionAndLineage>(ctx)
                        .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    // Exception filters run before the stack unwinds, so AddWipRequest sees the
                    // exception while the logging scope above is still open. If it returns true,
                    // throw; rethrows with the original stack trace. If it returns false, the
                    // exception is not caught here at all. Either way the caller receives the same
                    // exception object.
                    throw;
                }
            }
        }

        /// <summary>
        /// Lists the versions of one lineage with GET lineages/{urn}/versions. Offset, limit and
        /// sort are passed as query items, so paging is decided by those values.
        /// GetLineageVersionsPage returns the same response type from a page URL instead.
        /// </summary>
        public async Task<JsonResponse<GetLineageVersionsResponse>> GetLineageVersions(
            GetLineageVersionsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            // Only the URN is required. Offset, Limit and Sort go to QueryItem as they are, so
            // whatever QueryItem does with unset values applies to them.
            Check.IsNotNull(request.Urn, nameof(GetLineageVersionsRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Sort is nullable. With no value, null is handed to QueryItem. With a value,
                    // the enum is turned into text by Enum<SortDirection>.ToString keyed on
                    // JsonEnumStringAttribute rather than by the plain enum name, so the query
                    // text follows that attribute.
                    var response = await _client.BuildRequest(_logger, LogId.GetLineageVersions, "Getting lineage {" + UrnLog + "} versions",
                                request.Urn)
                            .GET.AddPathFragment("lineages")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .AddPathFragment("versions")
                            .QueryItem("offset", request.Offset)
                            .QueryItem("limit", request.Limit)
                            .QueryItem("sort", request.Sort.HasValue ? Enum<SortDirection>.ToString<JsonEnumStringAttribute>(request.Sort.Value) : null)
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetLineageVersionsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    // Same filter-and-rethrow pattern as GetLineage: the request is attached while
                    // the scope is alive, and the exception continues to the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads a page of lineage versions from a URL the caller supplies, instead of composing
        /// path fragments and offset or limit query items.
        /// </summary>
        public async Task<JsonResponse<GetLineageVersionsResponse>> GetLineageVersionsPage(
            GetNextPageRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            // IsNotNullOrWhitespace rejects null, empty and whitespace-only page URLs. This is
            // stricter than the URN guards elsewhere in the class, which only test for null.
            Check.IsNotNullOrWhitespace(request.PageUrl, nameof(GetNextPageRequest.PageUrl));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // PageUrl goes to AddRelativeUrl without any WebUtility.UrlEncode call, so it
                    // must already be a usable relative URL, including any paging query it needs.
                    var response = await _client.BuildRequest(_logger, LogId.GetLineageVersionsPage, "Getting lineage versions at page {" + PageUrlLog + "}",
                                request.PageUrl)
                            .GET.AddRelativeUrl(request.PageUrl)
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetLineageVersionsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to versionedfiles with the whole request object serialised as the JSON body,
        /// including AllowMimeTypeChange and Relationships, and reads back
        /// CreateVersionedFilesResponse.
        /// </summary>
        public async Task<JsonResponse<CreateVersionedFilesResponse>> CreateVersionedFiles(
            CreateVersionedFilesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.VersionsAndLineages, nameof(CreateVersionedFilesRequest.VersionsAndLineages));
            // IsPositive on the count refuses an empty list. The null check comes first because
            // this statement reads Count.
            Check.IsPositive(request.VersionsAndLineages.Count, nameof(request.VersionsAndLineages.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The message takes four arguments in template order: the file count, the
                    // comma-joined file names, the relationship count and the mime type flag. For
                    // example, files named "a.dwg" and "b.dwg" log as "a.dwg,b.dwg". Arguments
                    // bind to placeholders by position, so reordering either side mislabels the
                    // values.
                    var response = await _client.BuildRequest(_logger, LogId.CreateVersionedFiles, 
                            "Creating {" + VfCreationCountLog + "} versioned files, named {" + NamesLog + "}, and {"
                            + RelCreationCountLog + "} relationships, with mime type changes set to {" + AllowMimeTypeLog + "}",
                                    request.VersionsAndLineages.Count, string.Join(",", request.VersionsAndLineages.Select(x => x.VersionedFile.Name)), 
                                    request.Relationships.Count, request.AllowMimeTypeChange)
                            .POST.AddPathFragment("versionedfiles")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<CreateVersionedFilesResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same flow as CreateVersionedFiles, applied to statics: POST statics with the request as
        /// JSON body, logging the count of statics and of relationships.
        /// </summary>
        public async Task<JsonResponse<CreateStaticsResponse>> CreateStatics(
            CreateStaticsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Statics, nameof(CreateStaticsRequest.Statics));
            // An empty Statics list is refused before the scope is opened. The null check above
            // must stay first because this reads Count.
            Check.IsPositive(request.Statics.Count, nameof(request.Statics.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Two placeholders, two arguments: Statics.Count fills StaticCreationCountLog
                    // and Relationships.Count fills RelCreationCountLog.
                    var response = await _client.BuildRequest(_logger, LogId.CreateStatics,
                                "Creating {" + StaticCreationCountLog + "} statics, and {"
                                + RelCreationCountLog + "} relationships",
                                    request.Statics.Count, request.Relationships.Count)
                            .POST.AddPathFragment("statics")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<CreateStaticsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes statics by URN with a POST to statics/delete, not an HTTP DELETE, so that a JSON
        /// body can be carried. The response is read as a sequence of Relationship items.
        /// </summary>
        public async Task<JsonResponse<IEnumerable<Relationship>>> DeleteStatics(
            DeleteStaticsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.StaticUrns, nameof(DeleteStaticsRequest.StaticUrns));
            // Null and empty URN lists are both rejected, so the service never receives an empty
            // deletion batch from this method.
            Check.IsPositive(request.StaticUrns.Count, nameof(request.StaticUrns.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The body is rebuilt rather than sending the request. ForceDelete is copied
                    // and each URN string becomes a Static with only Urn set, so ["s1","s2"] turns
                    // into two Static objects. Select is lazy, so the URNs are read when the body
                    // is serialised.
                    var response = await _client.BuildRequest(_logger, LogId.DeleteStatics, 
                                "Deleting statics {" + UrnsLog + "}", 
                                string.Join(",", request.StaticUrns))
                            .POST.AddPathFragment("statics")
                            .AddPathFragment("delete")
                            .SendingJsonBody(new DeleteStaticsRequestForSerialization
                            {
                                ForceDelete = request.ForceDelete,
                                Statics = request.StaticUrns.Select(x => new Static { Urn = x })
                            })
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .GetResponseAsync<IEnumerable<Relationship>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// PUTs the whole request to versionedfiles and reads back UpdateVersionedFilesResponse.
        /// </summary>
        public async Task<JsonResponse<UpdateVersionedFilesResponse>> UpdateVersionedFiles(
            UpdateVersionedFilesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            // The guards walk down through VersionedFileDetail to LineageAndVersions, in that
            // order, because each reads a member of the previous one. The last guard refuses an
            // empty list.
            Check.IsNotNull(request.VersionedFileDetail, nameof(UpdateVersionedFilesRequest.VersionedFileDetail));
            Check.IsNotNull(request.VersionedFileDetail.LineageAndVersions, nameof(request.VersionedFileDetail.LineageAndVersions));
            Check.IsPositive(request.VersionedFileDetail.LineageAndVersions.Count, nameof(request.VersionedFileDetail.LineageAndVersions.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The log argument joins the versioned file URN of each LineageAndVersions
                    // entry with commas. Two entries with URNs v1 and v2 log as "v1,v2".
                    var response = await _client.BuildRequest(_logger, LogId.UpdateVersionedFiles, 
                                    "Updating versioned files {" + UrnsLog + "}",
                                    string.Join(",", request.VersionedFileDetail.LineageAndVersions.Select(x => x.VersionedFile.Urn)))
                            .PUT.AddPathFragment("versionedfiles")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<UpdateVersionedFilesResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// GET versionedfiles/{encoded urn}, with the body deserialised as GetVersionedFileInfo.
        /// </summary>
        public async Task<JsonResponse<GetVersionedFileInfo>> GetVersionedFile(
            GetVersionedFileRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(GetVersionedFileRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetVersionedFile, "Getting versioned file {" + UrnLog + "}",
                                request.Urn)
                            .GET.AddPathFragment("versionedfiles")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetVersionedFileInfo>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same path as GetVersionedFile plus a designdescription segment, but returns the
        /// raw body text through GetResponseAsStringAsync instead of parsing JSON. The token has a
        /// default, so callers may omit it.
        /// </summary>
        public async Task<StringResponse> GetDesignDescription(
            GetDesignDescriptionRequest request
            , CancellationToken ctx = default
        ) {
            Check.IsNotNull(request, nameof(request));
            // The name is the literal "request.Urn" instead of nameof, so a failure names the
            // parameter as "request.Urn" where the sibling methods report "Urn".
            Check.IsNotNull(request.Urn, "request.Urn");

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetDesignDescription, "Getting design description {" + UrnLog + "}",
                                    request.Urn)
                            .GET.AddPathFragment("versionedfiles")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .AddPathFragment("designdescription")
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsStringAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to relationships/count and reads CountRelationshipsResponse. Only request.Query is
        /// serialised as the body; the outer request still supplies the logging scope and default
        /// options.
        /// </summary>
        public async Task<JsonResponse<CountRelationshipsResponse>> CountRelationships(
            CountRelationshipsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));

            // Query is required because both the body and the log argument are taken from it.
            Check.IsNotNull(request.Query, nameof(request.Query));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // StartNodeUrns is comma-joined for the log, so ["n1","n2"] logs as "n1,n2".
                    // string.Join throws on a null sequence, and because that happens inside the
                    // try, the exception still passes through the AddWipRequest filter.
                    var response = await _client.BuildRequest(_logger, LogId.CountRelationships, 
                                    "Getting relationship counts on {" + UrnsLog + "}", 
                                    string.Join(",", request.Query.StartNodeUrns))
                            .POST.AddPathFragment("relationships")
                            .AddPathFragment("count")
                            .SendingJsonBody(request.Query)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<CountRelationshipsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs the relationships as a JSON array to relationships and awaits SendAsync, which
        /// yields an EmptyResponse rather than a typed body.
        /// </summary>
        public async Task<EmptyResponse> CreateRelationships(
            CreateRelationshipsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Relationships, nameof(request.Relationships));
            // An empty list is refused, so each accepted call sends at least one relationship.
            Check.IsPositive(request.Relationships.Count, nameof(request.Relationships.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Each relationship is logged as ToUrn, FromUrn and Type separated by spaces,
                    // with entries comma-joined; ToUrn u2, FromUrn u1 and type X give "u2 u1 X",
                    // target first. ToArray copies the list into an array, so the body is a plain
                    // JSON array.
                    var response = await _client.BuildRequest(_logger, LogId.CreateRelationships,
                        "Creating {" + RelCreationCountLog + "} relationships on {" + RelUrnsLog + "}", 
                                request.Relationships.Count, 
                                string.Join(",", 
                                        request.Relationships.Select(x => x.ToUrn + " " + x.FromUrn + " " + x.Type.ToString())))
                            .POST.AddPathFragment("relationships")
                            .SendingJsonBody(request.Relationships.ToArray())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .SendAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }


        /// <summary>
        /// Identical to CreateRelationships except for the PUT verb and the RelUpdateCountLog
        /// placeholder, and it also returns an EmptyResponse.
        /// </summary>
        public async Task<EmptyResponse> UpdateRelationships(
            UpdateRelationshipsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Relationships, nameof(request.Relationships));
            Check.IsPositive(request.Relationships.Count, nameof(request.Relationships.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The log text uses the same "to from type" form per relationship as the
                    // create and delete methods, so the three can be matched in logs.
                    var response = await _client.BuildRequest(_logger, LogId.UpdateRelationships, 
                        "Updating {" + RelUpdateCountLog + "} relationships on {" + RelUrnsLog + "}", 
                                request.Relationships.Count, 
                                string.Join(",", 
                                        request.Relationships.Select(x => x.ToUrn + " " + x.FromUrn + " " + x.Type.ToString())) )
                            .PUT.AddPathFragment("relationships")
                            .SendingJsonBody(request.Relationships.ToArray())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .SendAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Like CreateRelationships but POSTs to relationships/delete. Whole relationship objects,
        /// not bare URNs, form the body.
        /// </summary>
        public async Task<EmptyResponse> DeleteRelationships(
            DeleteRelationshipsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Relationships, nameof(request.Relationships));
            Check.IsPositive(request.Relationships.Count, nameof(request.Relationships.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // RelDeletionCountLog receives the count, and RelUrnsLog the joined "to from
                    // type" entries.
                    var response = await _client.BuildRequest(_logger, LogId.DeleteRelationships,
                        "Deleting {" + RelDeletionCountLog + "} relationships on {" + RelUrnsLog + "}", 
                                request.Relationships.Count, 
                                string.Join(",", 
                                        request.Relationships.Select(x => x.ToUrn + " " + x.FromUrn + " " + x.Type.ToString())))
                            .POST.AddPathFragment("relationships")
                            .AddPathFragment("delete")
                            .SendingJsonBody(request.Relationships.ToArray())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .SendAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs the query to relationships/query2 and returns RelationshipQueryResults.
        /// </summary>
        public async Task<JsonResponse<RelationshipQueryResults>> QueryRelationships(
            QueryRelationshipsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Query, nameof(request.Query));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // StartNodeUrns is passed to the log as the collection itself, not joined as
                    // in CountRelationships, so its rendering is left to the logger.
                    var response = await _client.BuildRequest(_logger, LogId.QueryRelationships, 
                                    "Querying relationships and entities on {" + UrnsLog + "}", 
                                    request.Query.StartNodeUrns)
                            .POST.AddPathFragment("relationships")
                            .AddPathFragment("query2")
                            .SendingJsonBody(request.Query)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<RelationshipQueryResults>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Sends the same query body as QueryRelationships, but to relationships/query, and reads
        /// the result as a flat List&lt;Relationship&gt;.
        /// </summary>
        public async Task<JsonResponse<List<Relationship>>> QueryRelationshipsLight(
            QueryRelationshipsLightRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Query, nameof(request.Query));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.QueryRelationshipsLight, 
                                "Querying relationships on {" + UrnsLog + "}", 
                                    request.Query.StartNodeUrns)
                            .POST.AddPathFragment("relationships")
                            .AddPathFragment("query")
                            .SendingJsonBody(request.Query)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<List<Relationship>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// GET relationships/{encoded urn}. The optional Direction becomes the includes query item
        /// through the JsonEnumStringAttribute helper, or null when unset.
        /// </summary>
        public async Task<JsonResponse<RelationshipQueryResults>> GetRelationships(
            GetRelationshipsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(GetRelationshipsRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetRelationships, 
                                    "Getting relationships for {" + UrnLog + "}", 
                                    request.Urn)
                            .GET.AddPathFragment("relationships")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .QueryItem("includes", request.Direction.HasValue ? Enum<RelationshipQueryDirection>.ToString<JsonEnumStringAttribute>(request.Direction.Value) : null)
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<RelationshipQueryResults>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to lineages/delete with a body of Lineage objects holding only Urn, plus
        /// ForceDelete, and returns DeleteLineagesResponse.
        /// </summary>
        public async Task<JsonResponse<DeleteLineagesResponse>> DeleteLineages(
            DeleteLineagesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.LineageUrns, nameof(DeleteLineagesRequest.LineageUrns));
            // Null and empty lineage lists are both refused before any request is built.
            Check.IsPositive(request.LineageUrns.Count, nameof(request.LineageUrns.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // LineageUrns is handed to the log unjoined. The body wraps each URN lazily,
                    // as in DeleteStatics, so ["l1"] becomes a single Lineage with Urn l1 at
                    // serialisation.
                    var response = await _client.BuildRequest(_logger, LogId.DeleteLineages,
                        "Deleting lineages {" + UrnsLog + "}", 
                        request.LineageUrns)
                            .POST.AddPathFragment("lineages")
                            .AddPathFragment("delete")
                            .SendingJsonBody(new DeleteLineagesRequestForSerialization
                            {
                                ForceDelete = request.ForceDelete,
                                Lineages = request.LineageUrns.Select(x => new Lineage { Urn = x })
                            })
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .GetResponseAsync<DeleteLineagesResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike DeleteLineages, the URN list itself is the body and the force flag travels as the
        /// forcePurge query item. The token parameter has a default, so it may be omitted.
        /// </summary>
        public async Task<JsonResponse<PurgeLineagesResponse>> PurgeLineages(
            PurgeLineagesRequest request
            , CancellationToken cancellationToken = default
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.LineageUrns, nameof(PurgeLineagesRequest.LineageUrns));
            Check.IsPositive(request.LineageUrns.Count, nameof(request.LineageUrns.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The query item is added before SendingJsonBody, as the fluent chain expects
                    // the path and query to be complete before the body is chosen.
                    var response = await _client.BuildRequest(_logger, LogId.PurgeLineages, 
                        "Purging lineages {" + UrnsLog + "}", 
                        request.LineageUrns)
                            .POST.AddPathFragment("lineages")
                            .AddPathFragment("purge")
                            .QueryItem("forcePurge", request.ForcePurge)
                            .SendingJsonBody(request.LineageUrns)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .GetResponseAsync<PurgeLineagesResponse>(cancellationToken)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// PUTs the whole request to lineages and returns UpdateLineagesResponse.
        /// </summary>
        public async Task<JsonResponse<UpdateLineagesResponse>> UpdateLineages(
            UpdateLineagesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Lineages, nameof(request.Lineages));
            Check.IsPositive(request.Lineages.Count, nameof(request.Lineages.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The log joins each lineage's Urn, so lineages l1 and l2 appear as "l1,l2".
                    var response = await _client.BuildRequest(_logger, LogId.UpdateLineages, 
                            "Updating lineages {" + UrnsLog + "}", 
                            string.Join(",", request.Lineages.Select(x => x.Urn)))
                            .PUT.AddPathFragment("lineages")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .GetResponseAsync<UpdateLineagesResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to versionedfiles/delete with VersionedFile wrappers that carry only Urn, plus
        /// ForceDelete, and awaits SendAsync for an EmptyResponse.
        /// </summary>
        public async Task<EmptyResponse> DeleteVersionedFiles(
            DeleteVersionedFilesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.VersionedFileUrns, nameof(DeleteVersionedFilesRequest.VersionedFileUrns));
            Check.IsPositive(request.VersionedFileUrns.Count, nameof(request.VersionedFileUrns.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // VersionedFileUrns goes to the log unjoined, while the body maps each URN
                    // through a lazy Select.
                    var response = await _client.BuildRequest(_logger, LogId.DeleteVersionedFiles, 
                        "Deleting versioned files {" + UrnsLog + "}", 
                            request.VersionedFileUrns)
                            .POST.AddPathFragment("versionedfiles")
                            .AddPathFragment("delete")
                            .SendingJsonBody(new DeleteVersionedFilesRequestForSerialization
                            {
                                ForceDelete = request.ForceDelete,
                                VersionedFiles = request.VersionedFileUrns.Select(x => new VersionedFile { Urn = x })
                            })
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .SendAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The only method without a request object. There is no Check, no logging scope, no
        /// exception filter and no WithDefaultWipDmOptions, and BuildRequest receives just the log
        /// id.
        /// </summary>
        public async Task<JsonResponse<SystemData>> GetSystemData(
            CancellationToken ctx
        ) {
            // LoggerExtensions is the alias for the client's own Logging.LoggerExtensions, called
            // in static form so the call cannot bind to the Microsoft.Extensions.Logging LogDebug
            // overloads that are also in scope.
            LoggerExtensions.LogDebug(_logger, LogId.GetSystemData, "Getting system data");
            // Errors are still mapped by WipDmExceptionMarshaller, but they propagate without
            // being passed to AddWipRequest.
            var result = await _client.BuildRequest(LogId.GetSystemData)
                .GET.AddPathFragment("system")
                .SendingNoBody.WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<SystemData>(ctx)
                .ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// GET folders/{encoded urn}, with the body read as a single Folder.
        /// </summary>
        public async Task<JsonResponse<Folder>> GetFolder(
            GetFolderRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(GetFolderRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetFolder, "Getting folder {" + UrnLog + "}",
                                request.Urn)
                            .GET.AddPathFragment("folders")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<Folder>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs with no body to folders/{encoded starting urn}/paths. The relative path is passed
        /// through WebUtility.UrlEncode and sent as the path query item, so "a b/c" becomes
        /// "a+b%2Fc".
        /// </summary>
        public async Task<JsonResponse<GetOrCreateFolderPathResponse>> GetOrCreateFolderPath(
            GetOrCreateFolderPathRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.StartingFolderUrn, nameof(GetOrCreateFolderPathRequest.StartingFolderUrn));
            // Both the starting folder URN and the path are required, since one forms the route
            // and the other the query.
            Check.IsNotNull(request.Path, nameof(GetOrCreateFolderPathRequest.Path));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The template has a literal {Path} placeholder followed by the URN one, and
                    // the arguments follow that order: Path first, then StartingFolderUrn.
                    var response = await _client.BuildRequest(_logger, LogId.GetOrCreateFolderPath, 
                            "Getting folder by path {Path} relative to {" + UrnLog + "}",
                                request.Path, request.StartingFolderUrn)
                            .POST.AddPathFragment("folders")
                            .AddPathFragment(WebUtility.UrlEncode(request.StartingFolderUrn))
                            .AddPathFragment("paths")
                            .QueryItem("path", WebUtility.UrlEncode(request.Path))
                            .SendingNoBody
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetOrCreateFolderPathResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// GET folders/{encoded urn}/contents, with includeHidden, offset and limit as query items
        /// handed to QueryItem as they are.
        /// </summary>
        public async Task<JsonResponse<GetFolderContentsResponse>> GetFolderContents(
            GetFolderContentsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(GetFolderContentsRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetFolderContents,
                                "Getting contents of folder {" + UrnLog + "}",
                                request.Urn)
                            .GET.AddPathFragment("folders")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .AddPathFragment("contents")
                            .QueryItem("includeHidden", request.IncludeHidden)
                            .QueryItem("offset", request.Offset)
                            .QueryItem("limit", request.Limit)
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetFolderContentsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads folder contents from a caller-supplied relative URL, mirroring
        /// GetLineageVersionsPage, and returns the same type as GetFolderContents.
        /// </summary>
        public async Task<JsonResponse<GetFolderContentsResponse>> GetFolderContentsPage(
            GetNextPageRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            // Null, empty and whitespace-only page URLs are refused. The URL is then used without
            // encoding.
            Check.IsNotNullOrWhitespace(request.PageUrl, nameof(GetNextPageRequest.PageUrl));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetFolderContentsPage, "Getting folder contents at page {" + PageUrlLog + "}",
                                request.PageUrl)
                            .GET.AddRelativeUrl(request.PageUrl)
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetFolderContentsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs the whole request to folders/{encoded urn}/contents/query. The URN appears both in
        /// the route and in the serialised body.
        /// </summary>
        public async Task<JsonResponse<GetFolderContentsResponse>> QueryFolderContents(
            QueryFolderContentsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(QueryFolderContentsRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.QueryFolderContents,
                                "Querying contents of folder {" + UrnLog + "}",
                                request.Urn)
                            .POST.AddPathFragment("folders")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .AddPathFragment("contents")
                            .AddPathFragment("query")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetFolderContentsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs Folders as a JSON array to folders and returns the folders in the response. Only
        /// null is refused here, so an empty list still produces a request.
        /// </summary>
        public async Task<JsonResponse<List<Folder>>> CreateFolders(
            CreateFoldersRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Folders, nameof(request.Folders));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Folder names are comma-joined for the log, so folders "A" and "B" log as
                    // "A,B".
                    var response = await _client.BuildRequest(_logger, LogId.CreateFolders,
                                "Creating folders named {" + NamesLog + "}",
                                string.Join(",", request.Folders.Select(x => x.Name)))
                            .POST.AddPathFragment("folders")
                            .SendingJsonBody(request.Folders.ToArray())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<List<Folder>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// PUTs the folder array to folders. As in CreateFolders, an empty list is not refused. The
        /// log joins each folder's Urn.
        /// </summary>
        public async Task<JsonResponse<List<Folder>>> UpdateFolders(
            UpdateFoldersRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Folders, nameof(request.Folders));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.UpdateFolders,
                            "Updating folders {" + UrnsLog + "}",
                            string.Join(",", request.Folders.Select(x => x.Urn)))
                            .PUT.AddPathFragment("folders")
                            .SendingJsonBody(request.Folders.ToArray())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<List<Folder>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to folders/delete with a body carrying ForceDelete, CascadeDelete and Folder
        /// objects holding only Urn, and awaits an EmptyResponse.
        /// </summary>
        public async Task<EmptyResponse> DeleteFolders(
            DeleteFoldersRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.FolderUrns, nameof(DeleteFoldersRequest.FolderUrns));
            // Null and empty URN lists are both refused before the scope opens.
            Check.IsPositive(request.FolderUrns.Count, nameof(request.FolderUrns.Count));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.DeleteFolders,
                        "Deleting folders {" + UrnsLog + "}",
                        request.FolderUrns)
                            .POST.AddPathFragment("folders")
                            .AddPathFragment("delete")
                            .SendingJsonBody(new DeleteFoldersRequestForSerialization
                            {
                                ForceDelete = request.ForceDelete,
                                CascadeDelete = request.CascadeDelete,
                                Folders = request.FolderUrns.Select(x => new Folder { Urn = x })
                            })
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .SendAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to folders/move with targetUrn and overwritePolicies as query items, and the
        /// source folders as a string array body, and returns a list of MoveFolderJob.
        /// </summary>
        public async Task<JsonResponse<List<MoveFolderJob>>> MoveFolders(
            MoveFoldersRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.TargetUrn, nameof(MoveFoldersRequest.TargetUrn));
            // Only null lists are refused, so an empty source list still produces a call with an
            // empty array body.
            Check.IsNotNull(request.SourceFolderUrns, nameof(MoveFoldersRequest.SourceFolderUrns));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Each source entry goes through ToString before serialisation, so the body is
                    // always an array of strings whatever the element type.
                    var response = await _client.BuildRequest(_logger, LogId.MoveFolders,
                                "Moving folders {" + UrnsLog + "} to {" + TargetUrnLog + "}", 
                                    string.Join(",", request.SourceFolderUrns), request.TargetUrn)
                            .POST.AddPathFragment("folders")
                            .AddPathFragment("move")
                            .QueryItem("targetUrn", request.TargetUrn)
                            .QueryItem("overwritePolicies", request.OverwritePolicies)
                            .SendingJsonBody(request.SourceFolderUrns.Select(x => x.ToString()).ToArray())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<List<MoveFolderJob>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// GET jobs/{JobId}. JobId is added to the path as given, without the WebUtility.UrlEncode
        /// step the URN-based routes use.
        /// </summary>
        public async Task<JsonResponse<GetJobResponse>> GetJob(
            GetJobRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.JobId, nameof(GetJobRequest.JobId));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetJob, 
                                "Getting status for job {" + JobIdLog + "}", request.JobId)
                            .GET.AddPathFragment("jobs")
                            .AddPathFragment(request.JobId)
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetJobResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs with no body to folders/{encoded source}/copy. targetUrn, plus newName and
        /// newTitle, are sent as query items, the latter two encoded first.
        /// </summary>
        public async Task<JsonResponse<CopyFolderResponse>> CopyFolder(
            CopyFolderRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.TargetUrn, nameof(CopyFolderRequest.TargetUrn));
            // NewName and NewTitle are not guarded: WebUtility.UrlEncode returns null for null
            // input, so an unset name or title reaches QueryItem as null.
            Check.IsNotNull(request.SourceFolderUrn, nameof(CopyFolderRequest.SourceFolderUrn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.CopyFolder, 
                                "Copying folder {" + UrnLog + "} to {" + TargetUrnLog + "}", 
                                request.SourceFolderUrn, request.TargetUrn)
                            .POST.AddPathFragment("folders")
                            .AddPathFragment(WebUtility.UrlEncode(request.SourceFolderUrn))
                            .AddPathFragment("copy")
                            .QueryItem("targetUrn", request.TargetUrn)
                            .QueryItem("newName", WebUtility.UrlEncode(request.NewName))
                            .QueryItem("newTitle", WebUtility.UrlEncode(request.NewTitle))
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<CopyFolderResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs the whole request to move and returns MoveObjectsResponse.
        /// </summary>
        public async Task<JsonResponse<MoveObjectsResponse>> MoveObjects(
            MoveObjectsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.VersionedFiles, nameof(MoveObjectsRequest.VersionedFiles));
            // Both lists must be non-null because the log line enumerates both. Empty lists are
            // allowed.
            Check.IsNotNull(request.StaticFiles, nameof(MoveObjectsRequest.StaticFiles));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The log lists the lineage URNs of the versioned files followed by the static
                    // URNs, so lineage l1 with statics s1 and s2 logs as "l1,s1,s2".
                    var response = await _client.BuildRequest(_logger, LogId.MoveObjects, 
                            "Moving entities {" + UrnsLog + "}", 
                            string.Join(",", request.VersionedFiles.Select(x => x.Lineage.Urn).Concat(request.StaticFiles.Select(x => x.Urn))))
                            .POST.AddPathFragment("move")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<MoveObjectsResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs the request to filestore/urn and returns the body as text.
        /// </summary>
        public async Task<StringResponse> CreateFileStoreUrn(
            CreateFileStoreUrnRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The template has no placeholders, so no arguments follow. WithHeader sets
                    // Accept to Constants.AcceptPlainText, matching the string read by
                    // GetResponseAsStringAsync.
                    var response = await _client.BuildRequest(_logger, LogId.CreateFileStoreUrn,
                            "Creating file store URN")
                            .POST.AddPathFragment("filestore")
                            .AddPathFragment("urn")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .WithHeader(Constants.AcceptHeader, Constants.AcceptPlainText)
                            .GetResponseAsStringAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs with no body to downloadurl/{encoded urn} and returns the result as a string. Only
        /// the request object itself is checked.
        /// </summary>
        public async Task<StringResponse> GetDownloadUrl(
            GetDownloadUrlRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Only filename is URL-encoded before QueryItem; contentType, inline,
                    // expiration and singleUse pass as given. Access uses the
                    // JsonEnumStringAttribute helper when set, and null otherwise.
                    var response = await _client.BuildRequest(_logger, LogId.GetDownloadUrl, 
                                "Get download url {" + UrnLog + "}", request.Urn)
                            .POST.AddPathFragment("downloadurl")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .QueryItem("filename", WebUtility.UrlEncode(request.FileName))
                            .QueryItem("contentType", request.ContentType)
                            .QueryItem("inline", request.Inline)
                            .QueryItem("expiration", request.Expiration)
                            .QueryItem("singleUse", request.SingleUse)
                            .QueryItem("access", request.Access.HasValue ? Enum<UrlAccess>.ToString<JsonEnumStringAttribute>(request.Access.Value) : null)
                            .SendingNoBody
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .GetResponseAsStringAsync(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs the Entities collection to entities/aggregate and reads the results as a
        /// List&lt;AggregateResult&gt;.
        /// </summary>
        public async Task<JsonResponse<List<AggregateResult>>> AggregateEntities(
            AggregateEntitiesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Entities, nameof(request.Entities));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Entity URNs are comma-joined for the log. A null Entities list is refused
                    // above, so the join does not see null.
                    var response = await _client.BuildRequest(_logger, LogId.AggregateEntities, 
                                "Aggregating entities {" + UrnsLog + "}", 
                                string.Join(",", request.Entities.Select(x => x.EntityUrn)))
                            .POST.AddPathFragment("entities")
                            .AddPathFragment("aggregate")
                            .SendingJsonBody(request.Entities)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<List<AggregateResult>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to entities/get with each URN's ToString as a JSON array and reads
        /// GetEntitiesResponse.
        /// </summary>
        public async Task<JsonResponse<GetEntitiesResponse>> GetEntities(
            GetEntitiesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urns, nameof(GetEntitiesRequest.Urns));
            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The Select is not materialised, so the URNs are enumerated when the body is
                    // serialised. Urns itself goes to the log unjoined.
                    var response = await _client.BuildRequest(_logger, LogId.GetEntities, 
                            "Getting entities data for {" + UrnsLog + "}", 
                            request.Urns)
                            .POST.AddPathFragment("entities")
                            .AddPathFragment("get")
                            .SendingJsonBody(request.Urns.Select(x => x.ToString()))
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<GetEntitiesResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs the whole request to entities/paths and returns a dictionary from string to
        /// EntityVariant. The token has a default.
        /// </summary>
        public async Task<JsonResponse<Dictionary<string, EntityVariant>>> GetEntitiesByPath(
            GetEntitiesByPathRequest request
            , CancellationToken ctx = default
        ) {
            Check.IsNotNull(request, nameof(request));

            Check.IsNotNull(request.StartingFolderUrn, nameof(request.StartingFolderUrn));
            Check.IsNotNull(request.Paths, nameof(request.Paths));
            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // Paths fills the literal {Paths} placeholder and StartingFolderUrn fills the
                    // URN one, in that order.
                    var response = await _client.BuildRequest(_logger, LogId.GetEntitiesByPath, 
                            "Getting entitiies by path {Paths} relative to {" + UrnLog + "}",
                            request.Paths, request.StartingFolderUrn)
                            .POST.AddPathFragment("entities")
                            .AddPathFragment("paths")
                            .SendingJsonBody(request)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .GetResponseAsync<Dictionary<string, EntityVariant>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to entities/{encoded urn}/rename. The new name, title and lineage title are
        /// URL-encoded query items, and NewTitle and NewLineageTitle may be null.
        /// </summary>
        public async Task<JsonResponse<RenameEntityResponse>> RenameEntity(
            RenameEntityRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));

            Check.IsNotNull(request.Urn, nameof(request.Urn));
            Check.IsNotNull(request.NewName, nameof(request.NewName));
            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The template uses the literal placeholder {WipNewName} rather than a field
                    // of this class. new object() is sent as the JSON body, so the POST carries an
                    // object with no properties.
                    var response = await _client.BuildRequest(_logger, LogId.RenameEntity, 
                            "Renaming entity {" + UrnLog + "} to {WipNewName}", 
                            request.Urn, request.NewName)
                            .POST.AddPathFragment("entities")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .AddPathFragment("rename")
                            .QueryItem("newName", WebUtility.UrlEncode(request.NewName))
                            .QueryItem("newTitle", WebUtility.UrlEncode(request.NewTitle))
                            .QueryItem("newLineageTitle", WebUtility.UrlEncode(request.NewLineageTitle))
                            .SendingJsonBody(new object())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                            .GetResponseAsync<RenameEntityResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// GET folders/{encoded urn}/parents, with the body read as a sequence of Folder.
        /// </summary>
        public async Task<JsonResponse<IEnumerable<Folder>>> GetFolderParents(
            GetFolderParentsRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(GetFolderParentsRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetFolderParents, 
                                "Getting parent hierarchy of {" + UrnLog + "}", 
                                request.Urn)
                            .GET.AddPathFragment("folders")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .AddPathFragment("parents")
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<IEnumerable<Folder>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs to policies/{encoded PolicyId}/assign with the URNs, converted by ToString, as a
        /// string array body, and returns a List&lt;NodeJob&gt;.
        /// </summary>
        public async Task<JsonResponse<List<NodeJob>>> AssignPolicy(AssignPolicyRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.PolicyId, nameof(AssignPolicyRequest.PolicyId));
            Check.IsNotNull(request.Urns, nameof(AssignPolicyRequest.Urns));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // PolicyId fills the literal {AcmPolicyId} placeholder, and Urns goes to the
                    // log unjoined.
                    var response = await _client.BuildRequest(_logger, LogId.AssignPolicy, 
                                    "Assigning policy {AcmPolicyId} to {" + UrnsLog + "}", 
                                    request.PolicyId, request.Urns)
                            .POST.AddPathFragment("policies")
                            .AddPathFragment(WebUtility.UrlEncode(request.PolicyId))
                            .AddPathFragment("assign")
                            .SendingJsonBody(request.Urns.Select(x => x.ToString()).ToArray())
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<List<NodeJob>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// GET policies/{encoded urn}, with the body read as a sequence of strings.
        /// </summary>
        public async Task<JsonResponse<IEnumerable<string>>> GetPolicies(
            GetPoliciesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(GetPoliciesRequest.Urn));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    var response = await _client.BuildRequest(_logger, LogId.GetPolicies, "Getting policies for {" + UrnLog + "}",
                                request.Urn)
                            .GET.AddPathFragment("policies")
                            .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                            .SendingNoBody.WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<IEnumerable<string>>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// POSTs EntitiesForUpdate to entities/properties and returns
        /// UpdateEntitiesPropertiesResponse.
        /// </summary>
        public async Task<JsonResponse<UpdateEntitiesPropertiesResponse>> UpdateEntitiesProperties(
            UpdateEntitiesPropertiesRequest request
            , CancellationToken ctx
        ) {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.EntitiesForUpdate, nameof(UpdateEntitiesPropertiesRequest.EntitiesForUpdate));

            using (_logger.BeginScope(new RequestIdLogScope(request)))
            {
                try
                {
                    // The log joins each entry's NodeUrn. Only null is refused above, so an empty
                    // list logs an empty string and is still sent.
                    var response = await _client.BuildRequest(_logger, LogId.UpdateEntitiesProperties, 
                            "Updating entities properties {" + UrnsLog + "}",
                            string.Join(",", request.EntitiesForUpdate.Select(x => x.NodeUrn)))
                            .POST.AddPathFragment("entities")
                            .AddPathFragment("properties")
                            .SendingJsonBody(request.EntitiesForUpdate)
                            .WithDefaultWipDmOptions(request)
                            .WithExceptionOnFailure(new WipDmExceptionMarshaller()).GetResponseAsync<UpdateEntitiesPropertiesResponse>(ctx)
                            .ConfigureAwait(false);

                    return response;
                }
                catch (Exception e) when (e.AddWipRequest(request))
                {
                    throw;
                }
            }
        }

        #endregion
    }
}
