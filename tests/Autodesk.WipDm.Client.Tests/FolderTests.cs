/*
 * Runs the folder-side operations of IWipDmClient and its paging client against the StandIn
 * fixture. The tests cover creation, path lookup, renames, deletes, paged and queried contents,
 * move and copy jobs, and entity reads and property updates. They also cover policies,
 * impersonation with request IDs, and typed service errors. Each test builds its own tree under a
 * new top folder made with StandIn.Folder. Paging gathers what the plain client returns one page
 * at a time, and the tests count the requests recorded in Service to check how many pages that
 * took.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.WipDm.Client.Entities;
using Autodesk.WipDm.Client.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    public class FolderTests : ServiceTests<StandIn>, IClassFixture<StandIn>
    {
        public FolderTests(StandIn service) : base(service)
        {
        }

        /// <summary>
        /// A filter on the string name property with the given operator; used below to pair a
        /// case-insensitive match with a case-sensitive one.
        /// </summary>
        private static QueryFolderContentsFilterCriteria NameIs(string value, QueryFolderContentsOperator op) => new QueryFolderContentsFilterCriteria
        {
            Property = new PropertyDescriptor("name", PropertyDataType.String), Operator = op, Value = value
        };

        [Fact]
        public async Task Folders_are_created_read_updated_found_by_path_and_deleted()
        {
            var top = await StandIn.Folder(Client, StandIn.Unique("Projects"));
            var child = await StandIn.Folder(Client, "Bridge", top.Urn);

            // Bridge already exists and the rest of the path is created; the spaces and ampersand
            // in the last segment are kept as written in the resulting path.
            var path = (await Client.GetOrCreateFolderPath(new GetOrCreateFolderPathRequest { StartingFolderUrn = top.Urn, Path = "Bridge/Drawings & Notes" })).Body;
            Assert.Equal(new[] { child.Urn }, path.ExistingFolders.Select(f => f.EntityUrn));
            Assert.Equal(path.Folder.Urn, path.CreatedFolders.Single().EntityUrn);
            Assert.Equal(top.Path + "/Bridge/Drawings & Notes", path.Folder.Path);

            // Renaming Bridge to Tunnel changes its path, and the read below shows the
            // descendant's path follows the new name.
            var renamed = (await Client.UpdateFolders(new UpdateFoldersRequest { Folders = new List<Folder> { new Folder { Urn = child.Urn, Name = "Tunnel" } } })).Body.Single();
            Assert.Equal(top.Path + "/Tunnel", renamed.Path);
            Assert.Equal(top.Path + "/Tunnel/Drawings & Notes", (await Client.GetFolder(new GetFolderRequest { Urn = path.Folder.Urn })).Body.Path);
            // Parents are listed from the top down and leave out the folder itself.
            Assert.Equal(new[] { top.Urn, child.Urn }, (await Client.GetFolderParents(new GetFolderParentsRequest { Urn = path.Folder.Urn })).Body.Select(f => f.Urn));

            // Deleting the middle folder also removes its descendant, so reading it gives
            // StorageNodeDoesNotExistException.
            await Client.DeleteFolders(new DeleteFoldersRequest { FolderUrns = new HashSet<string> { child.Urn } });
            await Assert.ThrowsAsync<StorageNodeDoesNotExistException>(() => Client.GetFolder(new GetFolderRequest { Urn = path.Folder.Urn }));
        }

        [Fact]
        public async Task The_paging_client_gathers_contents_by_next_url_and_by_offset()
        {
            var top = await StandIn.Folder(Client, StandIn.Unique("Contents"));
            foreach (var name in new[] { "b", "d", "a", "e" }) await StandIn.Folder(Client, name, top.Urn);
            // A hidden fifth folder, left out of TotalCount and default contents and included only
            // with IncludeHidden.
            await Client.CreateFolders(new CreateFoldersRequest { Folders = new List<Folder> { new Folder { Name = "hidden", ParentFolderUrn = top.Urn, Hidden = true } } });

            // With Limit 2 and four visible folders, the first page is partial and carries a
            // NextUrl.
            var first = (await Client.GetFolderContents(new GetFolderContentsRequest { Urn = top.Urn, Limit = 2 })).Body;
            Assert.Equal(4, first.TotalCount);
            Assert.NotNull(first.Page.NextUrl);

            var pagesBefore = Service.Requests.Count(r => r.Path.EndsWith("/contents"));
            // Two pages of two followed by NextUrl; the result keeps creation order b, d, a, e
            // rather than sorting by name.
            var all = await Paging.GetFolderContents(new GetFolderContentsRequest { Urn = top.Urn, Limit = 2 });
            Assert.Equal(new[] { "b", "d", "a", "e" }, all.Folders.Select(f => f.Name));
            Assert.Equal(pagesBefore + 2, Service.Requests.Count(r => r.Path.EndsWith("/contents")));
            // With hidden folders included there are five, gathered over pages of 3.
            Assert.Equal(5, (await Paging.GetFolderContents(new GetFolderContentsRequest { Urn = top.Urn, IncludeHidden = true, Limit = 3 })).Folders.Count);

            // Limit 1 makes the paging client fetch one folder per page; the descending name sort
            // gives e, d, b, a.
            var sorted = await Paging.QueryFolderContents(new QueryFolderContentsRequest
            {
                Urn = top.Urn,
                Limit = 1,
                SortCriteria = new[] { new QueryFolderContentsSortCriteria { Property = new PropertyDescriptor("name", PropertyDataType.String), SortDirection = SortDirection.Descending } }
            });
            Assert.Equal(new[] { "e", "d", "b", "a" }, sorted.Folders.Select(f => f.Name));

            // An OR of a case-insensitive match on A, which finds a, and a case-sensitive match on
            // E, which finds nothing because the folder is e, so only a is returned.
            var either = await Paging.QueryFolderContents(new QueryFolderContentsRequest
            {
                Urn = top.Urn,
                QueryConjunction = QueryConjunction.Or,
                FilterCriteria = new[] { NameIs("A", QueryFolderContentsOperator.EqualsCaseInsensitive), NameIs("E", QueryFolderContentsOperator.Equals) }
            });
            Assert.Equal(new[] { "a" }, either.Folders.Select(f => f.Name));
        }

        [Fact]
        public async Task Moves_and_copies_run_as_jobs_that_can_be_read()
        {
            var top = await StandIn.Folder(Client, StandIn.Unique("Jobs"));
            var source = await StandIn.Folder(Client, "Source", top.Urn);
            await StandIn.Folder(Client, "Inner", source.Urn);
            var target = await StandIn.Folder(Client, "Target", top.Urn);

            // Moving runs as a job reported per source folder; by the time GetFolder is called,
            // the source already sits under the target.
            var move = (await Client.MoveFolders(new MoveFoldersRequest { TargetUrn = target.Urn, SourceFolderUrns = new[] { source.Urn } })).Body.Single();
            Assert.Equal(source.Urn, move.EntityUrn);
            Assert.Equal(JobType.FolderMove, (await Client.GetJob(new GetJobRequest { JobId = move.JobId })).Body.JobType);
            Assert.Equal(target.Urn, (await Client.GetFolder(new GetFolderRequest { Urn = source.Urn })).Body.ParentFolderUrn);

            // Copying returns both a job id and the copied folder, and the copy's contents include
            // the Inner subfolder.
            var copy = (await Client.CopyFolder(new CopyFolderRequest { SourceFolderUrn = source.Urn, TargetUrn = top.Urn, NewName = "Copy of Source" })).Body;
            Assert.Equal(top.Path + "/Copy of Source", copy.CopiedFolder.Path);
            Assert.Equal(JobType.FolderCopy, (await Client.GetJob(new GetJobRequest { JobId = copy.JobId })).Body.JobType);
            Assert.Equal("Inner", (await Paging.GetFolderContents(new GetFolderContentsRequest { Urn = copy.CopiedFolder.Urn })).Folders.Single().Name);
        }

        [Fact]
        public async Task Entities_are_read_renamed_aggregated_and_given_properties()
        {
            var top = await StandIn.Folder(Client, StandIn.Unique("Entities"));
            var child = await StandIn.Folder(Client, "Child", top.Urn);
            // A URN of no existing folder, used to show per-item handling instead of a failed
            // call.
            const string unknown = "urn:adsk.wipstub:fs.folder:co.unknown";

            var entities = (await Client.GetEntities(new GetEntitiesRequest { Urns = new HashSet<string> { child.Urn, unknown, top.Urn } })).Body;
            // The unknown URN is dropped from both the URN list and TotalCount.
            Assert.Equal(new[] { child.Urn, top.Urn }, entities.SortedUrns);
            Assert.Equal(2, entities.TotalCount);

            // Paths are resolved from the starting folder, and the test checks only the Child
            // entry.
            var byPath = (await Client.GetEntitiesByPath(new GetEntitiesByPathRequest { StartingFolderUrn = top.Urn, Paths = new HashSet<string> { "Child", "Nothing" } })).Body;
            Assert.Equal(child.Urn, byPath.Single(x => x.Key == "Child").Value.Folder.Urn);

            // Renaming sets name and title together, and the path follows the new name.
            var renamed = (await Client.RenameEntity(new RenameEntityRequest { Urn = child.Urn, NewName = "Kid", NewTitle = "The kid" })).Body.Folder;
            Assert.Equal(("Kid", "The kid", top.Path + "/Kid"), (renamed.Name, renamed.Title, renamed.Path));

            // Each entity gets its own status in request order: the existing child completes, the
            // unknown URN gets Error with an API error code, and the call as a whole doesn't
            // throw.
            var results = (await Client.AggregateEntities(new AggregateEntitiesRequest
            {
                Entities = new[]
                {
                    new AggregateEntity { EntityUrn = child.Urn, Operations = new[] { new Operation { Action = Action.SetHidden } } },
                    new AggregateEntity { EntityUrn = unknown, Operations = new[] { new Operation { Action = Action.SetHidden } } }
                }
            })).Body;
            Assert.Equal(new[] { Status.Completed, Status.Error }, results.Select(r => r.Status));
            Assert.Equal("STORAGE_NODE_DOES_NOT_EXIST", results[1].ApiError.ErrorCode);
            // SetHidden hid the child, so the default contents of top are now empty.
            Assert.Empty((await Paging.GetFolderContents(new GetFolderContentsRequest { Urn = top.Urn })).Folders);

            // A blank Folder serves only to build a property dictionary through SetProperty.
            var kid = new Folder();
            kid.SetProperty("discipline", "civil");
            await Client.UpdateEntitiesProperties(new UpdateEntitiesPropertiesRequest
            {
                EntitiesForUpdate = new[] { new UpdateEntityProperties { NodeUrn = child.Urn, UpdateProperties = kid.Properties } }
            });
            // One update sets phase to 2 and deletes discipline; the unknown node is reported
            // under Errors instead of failing the call.
            var updated = (await Client.UpdateEntitiesProperties(new UpdateEntitiesPropertiesRequest
            {
                EntitiesForUpdate = new[]
                {
                    new UpdateEntityProperties { NodeUrn = child.Urn, UpdateProperties = new Dictionary<string, PropertyValue> { ["phase"] = 2.ToPropertyValue() }, DeleteProperties = new[] { new PropertyDescriptor("discipline", PropertyDataType.String) } },
                    new UpdateEntityProperties { NodeUrn = unknown }
                }
            })).Body;
            Assert.Equal(2, updated.Folders.Single().GetProperty("phase").Value.AsInt());
            Assert.False(updated.Folders.Single().GetProperty("discipline").HasValue);
            Assert.Equal(unknown, updated.Errors.Single().Urn);
        }

        [Fact]
        public async Task Policies_are_assigned_and_read_back()
        {
            var folder = await StandIn.Folder(Client, StandIn.Unique("Policies"));

            // AssignPolicy returns a job per URN, and GetPolicies reads the assigned policy ID
            // back.
            var jobs = (await Client.AssignPolicy(new AssignPolicyRequest { PolicyId = "retain/7y", Urns = new[] { folder.Urn } })).Body;

            Assert.Equal(folder.Urn, jobs.Single().EntityUrn);
            Assert.Equal(new[] { "retain/7y" }, (await Client.GetPolicies(new GetPoliciesRequest { Urn = folder.Urn })).Body);
        }

        [Fact]
        public async Task Impersonation_and_the_request_id_reach_the_service()
        {
            // Captures logged events and scopes at Debug level so the CreateFolders event and the
            // request ID scope can be checked.
            var logged = new LogCapture();
            var client = Service.Provider(services => services.AddLogging(b => b.AddProvider(logged).SetMinimumLevel(LogLevel.Debug))).GetRequiredService<IWipDmClient>();

            var folder = (await client.CreateFolders(new CreateFoldersRequest
            {
                Folders = new List<Folder> { new Folder { Name = StandIn.Unique("Zoë's") } },
                Impersonation = new Impersonation { UserId = "u-17", UserName = "Zoë Marsh" },
                RequestId = "req-42"
            })).Body.Single();

            // The impersonated user is recorded as both creator and last modifier, with the
            // non-ASCII user name intact.
            Assert.Equal(("u-17", "Zoë Marsh", "u-17", "Zoë Marsh"), (folder.CreateUserId, folder.CreateUserName, folder.LastModifiedUserId, folder.LastModifiedUserName));
            Assert.Contains(Service.Requests, r => r.Path == "/folders" && r.RequestId == "req-42");
            // The event id is the WipDm base id plus the LogId value of the operation.
            Assert.Equal(LoggingIdAttribute.WipDmId + (int)LogId.CreateFolders, logged.Events.Single(e => e.Name == "CreateFolders").Id);
            Assert.Contains(new KeyValuePair<string, object>(RequestIdLogScope.PropertyName, "req-42"), logged.ScopeProperties);
        }

        [Fact]
        public async Task Service_errors_arrive_as_typed_exceptions_with_the_request_id()
        {
            var folder = await StandIn.Folder(Client, StandIn.Unique("Errors"));

            // The RequestId set on the request is attached to the resulting exception.
            var missing = await Assert.ThrowsAsync<StorageNodeDoesNotExistException>(() =>
                Client.GetFolder(new GetFolderRequest { Urn = "urn:adsk.wipstub:fs.folder:co.missing", RequestId = "req-7" }));
            Assert.Equal("req-7", missing.GetWipRequestId().Value);
            // A folder name that differs only in case clashes with the existing folder.
            await Assert.ThrowsAsync<NameAlreadyExistsException>(() => StandIn.Folder(Client, folder.Name.ToUpperInvariant()));
            await Assert.ThrowsAsync<JobDoesNotExistException>(() => Client.GetJob(new GetJobRequest { JobId = "no-such-job" }));
            // A value that isn't shaped like a URN gives InvalidUrnException rather than a
            // not-found error.
            await Assert.ThrowsAsync<InvalidUrnException>(() => Client.GetFolder(new GetFolderRequest { Urn = "folder-1" }));
        }
    }
}
