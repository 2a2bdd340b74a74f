/*
 * Runs the file-side operations of IWipDmClient against the StandIn fixture, using the Client,
 * Paging and Service members it inherits. The tests cover creating and versioning files, paging
 * lineage versions, relationships, statics, moving objects, storage URNs, download URLs and
 * retries on a reserved lineage. Each test first creates its own folder with StandIn.Folder and
 * works inside it. The static Version helper sends one VersionAndLineage and returns the single
 * result. It starts a new lineage when no lineage URN is given, and otherwise adds the next
 * version to that lineage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autodesk.WipDm.Client.Entities;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    public class FileTests : ServiceTests<StandIn>, IClassFixture<StandIn>
    {
        public FileTests(StandIn service) : base(service)
        {
        }

        /// <summary>A new lineage in the folder when no lineage URN is given, else its next version.</summary>
        public static async Task<VersionAndLineage> Version(IWipDmClient client, string folderUrn, string lineageUrn = null,
            VersionedFile file = null, Impersonation impersonation = null) =>
            (await client.CreateVersionedFiles(new CreateVersionedFilesRequest
            {
                VersionsAndLineages = new[] { new VersionAndLineage { Lineage = new Lineage { Urn = lineageUrn, ParentFolderUrn = folderUrn }, VersionedFile = file ?? new VersionedFile() } },
                Impersonation = impersonation
            })).Body.LineageAndVersions.Single();

        /// <summary>
        /// Builds a relationship query from one start node in one direction; callers then narrow it
        /// by setting RelationshipTypes or EntityTypes.
        /// </summary>
        private static RelationshipQuery Query(string urn, RelationshipQueryDirection direction) =>
            new RelationshipQuery { StartNodeUrns = new HashSet<string> { urn }, Direction = direction };

        [Fact]
        public async Task Versioned_files_are_created_versioned_updated_described_and_deleted()
        {
            var folder = await StandIn.Folder(Client, StandIn.Unique("Files"));
            var first = await Version(Client, folder.Urn, file: new VersionedFile { Name = "deck.dwg", FileSize = 1200 });
            // No folder plus an existing lineage URN adds version 2 to that lineage instead of
            // starting a new one.
            var second = await Version(Client, null, first.Lineage.Urn);

            Assert.Equal((1, first.Lineage.Urn), (first.VersionedFile.VersionNumber.Value, first.VersionedFile.LineageUrn));
            // Versions of one lineage differ only in the version query on the URN, so ?version=1
            // becomes ?version=2, and the newest version becomes the lineage's tip.
            Assert.Equal(first.VersionedFile.Urn.Replace("?version=1", "?version=2"), second.VersionedFile.Urn);
            Assert.Equal(second.VersionedFile.Urn, second.Lineage.TipVersionUrn);

            // Version 2 was created without a name, and the update sends only its URN and
            // MimeType; the read below shows the new MIME type landed while the name deck.dwg is
            // still there.
            await Client.UpdateVersionedFiles(new UpdateVersionedFilesRequest
            {
                VersionedFileDetail = new VersionedFileDetail { LineageAndVersions = new[] { new VersionAndLineage { Lineage = second.Lineage, VersionedFile = new VersionedFile { Urn = second.VersionedFile.Urn, MimeType = "image/vnd.dwg" } } } }
            });
            var read = (await Client.GetVersionedFile(new GetVersionedFileRequest { Urn = second.VersionedFile.Urn })).Body;
            Assert.Equal(("image/vnd.dwg", "deck.dwg", first.Lineage.Urn), (read.VersionedFile.MimeType, read.VersionedFile.Name, read.Lineage.Urn));
            // A JSON round trip of the entity keeps its URN and MIME type.
            var copy = JsonConvert.DeserializeObject<VersionedFile>(JsonConvert.SerializeObject(read.VersionedFile));
            Assert.Equal((read.VersionedFile.Urn, "image/vnd.dwg"), (copy.Urn, copy.MimeType));
            // Fields absent from the JSON take defaults: StorageType comes back as OSS and
            // VersionNumber stays null.
            var bare = JsonConvert.DeserializeObject<VersionedFile>("{\"name\":\"deck.dwg\"}");
            Assert.Equal((StorageType.OSS, (int?)null), (bare.StorageType, bare.VersionNumber));
            // The design description text begins with the file name and its version number.
            Assert.StartsWith("deck.dwg, version 2", (await Client.GetDesignDescription(new GetDesignDescriptionRequest { Urn = second.VersionedFile.Urn })).Body);

            // Deleting the tip makes that version unreadable, and the lineage afterwards reports
            // version 1 as its versioned file.
            await Client.DeleteVersionedFiles(new DeleteVersionedFilesRequest { VersionedFileUrns = new HashSet<string> { second.VersionedFile.Urn } });
            await Assert.ThrowsAsync<VersionNotFoundException>(() => Client.GetVersionedFile(new GetVersionedFileRequest { Urn = second.VersionedFile.Urn }));
            Assert.Equal(first.VersionedFile.Urn, (await Client.GetLineage(new GetLineageRequest { Urn = first.Lineage.Urn })).Body.VersionedFile.Urn);
        }

        [Fact]
        public async Task Lineages_page_their_versions_find_the_previous_one_and_are_deleted_and_purged()
        {
            var folder = await StandIn.Folder(Client, StandIn.Unique("Lineages"));
            var versions = new List<VersionAndLineage> { await Version(Client, folder.Urn) };
            // Adds versions 2 to 5 to the lineage started on the line above, giving five versions
            // in all.
            for (var i = 2; i <= 5; i++) versions.Add(await Version(Client, null, versions[0].Lineage.Urn));
            var lineage = versions[0].Lineage.Urn;

            // Counting /versions requests before and after shows how many pages the paging client
            // fetched: five versions at a limit of 2 take three pages of 2, 2 and 1.
            var pagesBefore = Service.Requests.Count(r => r.Path.EndsWith("/versions"));
            var all = await Paging.GetLineageVersions(new GetLineageVersionsRequest { Urn = lineage, Limit = 2 });
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, all.Select(v => v.VersionNumber.Value));
            Assert.Equal(pagesBefore + 3, Service.Requests.Count(r => r.Path.EndsWith("/versions")));

            var fifth = versions[4].VersionedFile;
            // The version before 5 is 4; once version 4 is deleted it becomes 3, and version 1 has
            // none, so HasValue is false.
            Assert.Equal(4, (await Paging.GetPreviousVersion(new GetPreviousVersionRequest { CurrentVersion = fifth })).Value.VersionNumber);
            await Client.DeleteVersionedFiles(new DeleteVersionedFilesRequest { VersionedFileUrns = new HashSet<string> { versions[3].VersionedFile.Urn } });
            Assert.Equal(3, (await Paging.GetPreviousVersion(new GetPreviousVersionRequest { CurrentVersion = fifth })).Value.VersionNumber);
            Assert.False((await Paging.GetPreviousVersion(new GetPreviousVersionRequest { CurrentVersion = versions[0].VersionedFile })).HasValue);

            var updated = (await Client.UpdateLineages(new UpdateLineagesRequest { Lineages = new[] { new Lineage { Urn = lineage, Title = "Deck plan" } } })).Body;
            Assert.Equal("Deck plan", updated.Lineages.Single().Title);

            // Deleting the lineage returns its URN and its remaining versioned files, four because
            // version 4 was already deleted.
            var deleted = (await Client.DeleteLineages(new DeleteLineagesRequest { LineageUrns = new HashSet<string> { lineage } })).Body;
            Assert.Equal(lineage, deleted.SortedUrns.Single());
            Assert.Equal(4, deleted.VersionedFiles.Count());
            await Assert.ThrowsAsync<LineageNotFoundException>(() => Client.GetLineage(new GetLineageRequest { Urn = lineage }));

            // Purging the deleted lineage starts a job named by its entity URN that reads back as
            // EntityPurge; a second purge no longer finds the lineage and throws.
            var purge = (await Client.PurgeLineages(new PurgeLineagesRequest { LineageUrns = new HashSet<string> { lineage } })).Body.JobDetails.Single();
            Assert.Equal(lineage, purge.EntityUrn);
            Assert.Equal(JobType.EntityPurge, (await Client.GetJob(new GetJobRequest { JobId = purge.JobId })).Body.JobType);
            await Assert.ThrowsAsync<LineageNotFoundException>(() => Client.PurgeLineages(new PurgeLineagesRequest { LineageUrns = new HashSet<string> { lineage } }));
        }

        [Fact]
        public async Task Relationships_are_created_counted_queried_updated_and_deleted()
        {
            var folder = await StandIn.Folder(Client, StandIn.Unique("Relationships"));
            // a and b are version URNs and c is a lineage URN, so relationships are made to both
            // kinds of target.
            var a = (await Version(Client, folder.Urn)).VersionedFile.Urn;
            var b = (await Version(Client, folder.Urn)).VersionedFile.Urn;
            var c = (await Version(Client, folder.Urn)).Lineage.Urn;
            await Client.CreateRelationships(new CreateRelationshipsRequest
            {
                Relationships = new[] { new Relationship { FromUrn = a, ToUrn = b, Type = RelationshipType.XRef }, new Relationship { FromUrn = a, ToUrn = c, Type = RelationshipType.Dependency } }
            });

            // Counting children from a and b gives 2 for a, which has both relationships, and 0
            // for b.
            var counts = (await Client.CountRelationships(new CountRelationshipsRequest
            {
                Query = new CountRelationships { StartNodeUrns = new HashSet<string> { a, b }, Direction = RelationshipQueryDirection.Children }
            })).Body.RelationshipCounts;
            Assert.Equal(new[] { (a, 2), (b, 0) }, counts.Select(x => (x.Urn, x.Count)));

            // Restricting the query to XRef leaves only the a-to-b relationship.
            var xref = Query(a, RelationshipQueryDirection.Children);
            xref.RelationshipTypes = new[] { RelationshipType.XRef };
            Assert.Equal(b, (await Client.QueryRelationshipsLight(new QueryRelationshipsLightRequest { Query = xref })).Body.Single().ToUrn);

            // Restricting the query to lineage entities leaves only the a-to-c relationship; the
            // full query also returns the target's versioned file, whose lineage is c.
            var lineages = Query(a, RelationshipQueryDirection.Children);
            lineages.EntityTypes = new[] { EntityType.Lineage };
            var full = (await Client.QueryRelationships(new QueryRelationshipsRequest { Query = lineages })).Body;
            Assert.Equal((c, c), (full.Relationships.Single().ToUrn, full.VersionedFiles.Single().Lineage.Urn));

            // Asking for b's parents returns a, as a versioned file.
            var parents = (await Client.GetRelationships(new GetRelationshipsRequest { Urn = b, Direction = RelationshipQueryDirection.Parents })).Body;
            Assert.Equal(a, parents.VersionedFiles.Single().VersionedFile.Urn);

            // Same from, to and type as the existing XRef, with ActiveDepth 3 as the only new
            // value, read back through the XRef query.
            var changed = new Relationship { FromUrn = a, ToUrn = b, Type = RelationshipType.XRef, ActiveDepth = 3 };
            await Client.UpdateRelationships(new UpdateRelationshipsRequest { Relationships = new[] { changed } });
            Assert.Equal(3, (await Client.QueryRelationshipsLight(new QueryRelationshipsLightRequest { Query = xref })).Body.Single().ActiveDepth);

            // After deleting it, GetRelationships on b returns no relationships.
            await Client.DeleteRelationships(new DeleteRelationshipsRequest { Relationships = new[] { changed } });
            Assert.Empty((await Client.GetRelationships(new GetRelationshipsRequest { Urn = b })).Body.Relationships);
        }

        [Fact]
        public async Task Statics_are_created_with_their_relationships_and_deleted_with_them()
        {
            var folder = await StandIn.Folder(Client, StandIn.Unique("Statics"));
            var file = (await Version(Client, folder.Urn)).VersionedFile.Urn;

            // temp-1 links the new static to its relationship within this one request; the
            // response gives the static its real URN and rewrites the relationship's ToUrn to
            // match.
            var created = (await Client.CreateStatics(new CreateStaticsRequest
            {
                Statics = new[] { new Static { TempUrn = "temp-1" } },
                Relationships = new[] { new Relationship { FromUrn = file, ToUrn = "temp-1", Type = RelationshipType.Includes } }
            })).Body;
            var urn = created.Statics.Single().Urn;
            Assert.Equal(urn, created.Relationships.Single().ToUrn);

            // Deleting the static returns the relationship removed with it, and GetEntities then
            // finds nothing for its URN.
            var removed = await Client.DeleteStatics(new DeleteStaticsRequest { StaticUrns = new HashSet<string> { urn } });
            Assert.Equal((file, urn), (removed.Body.Single().FromUrn, removed.Body.Single().ToUrn));
            Assert.Empty((await Client.GetEntities(new GetEntitiesRequest { Urns = new HashSet<string> { urn } })).Body.SortedUrns);
        }

        [Fact]
        public async Task Objects_move_to_the_folder_each_names_and_unknown_ones_are_reported()
        {
            var from = await StandIn.Folder(Client, StandIn.Unique("From"));
            var to = await StandIn.Folder(Client, StandIn.Unique("To"));
            var file = await Version(Client, from.Urn, file: new VersionedFile { Name = "a.dwg" });
            // A static created with no folder or relationships, moved into the target folder
            // below.
            var staticUrn = (await Client.CreateStatics(new CreateStaticsRequest { Statics = new[] { new Static() } })).Body.Statics.Single().Urn;
            // A URN the service never issued, used to get a per-item error instead of a failed
            // call.
            const string missing = "urn:adsk.wipstub:fs.static.missing";

            // A versioned file is moved by giving its lineage a new ParentFolderUrn, and a static
            // by setting its own ParentFolderUrn; known items are moved and the unknown one is
            // listed under Errors.
            var moved = (await Client.MoveObjects(new MoveObjectsRequest
            {
                VersionedFiles = new[] { new VersionAndLineage { Lineage = new Lineage { Urn = file.Lineage.Urn, ParentFolderUrn = to.Urn }, VersionedFile = file.VersionedFile } },
                StaticFiles = new[] { new StaticFile { Urn = staticUrn, ParentFolderUrn = to.Urn }, new StaticFile { Urn = missing, ParentFolderUrn = to.Urn } }
            })).Body;

            Assert.Equal((file.Lineage.Urn, staticUrn, missing), (moved.VersionedFiles.Single().Lineage.Urn, moved.StaticFiles.Single().Urn, moved.Errors.Single().Urn));
            // The target folder now holds the file and the static, and the source folder holds no
            // versioned files.
            var contents = await Paging.GetFolderContents(new GetFolderContentsRequest { Urn = to.Urn });
            Assert.Equal((file.VersionedFile.Urn, staticUrn), (contents.VersionedFiles.Single().VersionedFile.Urn, contents.StaticFiles.Single().Urn));
            Assert.Empty((await Paging.GetFolderContents(new GetFolderContentsRequest { Urn = from.Urn })).VersionedFiles);
        }

        [Fact]
        public async Task A_storage_urn_names_the_bucket_and_a_download_url_its_version_storage()
        {
            var folder = await StandIn.Folder(Client, StandIn.Unique("Storage"));

            // The returned storage URN has the asserted prefix and ends with the file name.
            var storage = (await Client.CreateFileStoreUrn(new CreateFileStoreUrnRequest { FileName = "site.rvt", StorageType = StorageType.OSS })).Body;
            Assert.StartsWith("urn:adsk.objects:os.object:wipdm-stand-in/", storage);
            Assert.EndsWith("site.rvt", storage);

            var file = await Version(Client, folder.Urn, file: new VersionedFile { StorageUrn = storage });
            // The URL carries the storage URN URL-encoded in its path and the options as query
            // parameters; the space in site plan.rvt becomes + and Read becomes lower-case read.
            var url = (await Client.GetDownloadUrl(new GetDownloadUrlRequest { Urn = file.VersionedFile.Urn, FileName = "site plan.rvt", Expiration = 60, Access = UrlAccess.Read })).Body;
            Assert.Equal($"{Service.BaseUrl}/download/{WebUtility.UrlEncode(storage)}?filename=site+plan.rvt&expiration=60&access=read", url);
            // Appending 0 to the URN turns ?version=1 into ?version=10, a version that doesn't
            // exist.
            await Assert.ThrowsAsync<VersionNotFoundException>(() => Client.GetDownloadUrl(new GetDownloadUrlRequest { Urn = file.VersionedFile.Urn + "0" }));
        }

        [Fact]
        public async Task A_version_on_a_lineage_another_user_reserved_is_retried_then_refused()
        {
            // Retries = 2 means a refused call is sent three times in all, which the count below
            // checks; RetryAfter is switched off for this client.
            var client = Service.Provider(s => s.Configure<WipDmTwoLeggedOptions>(o =>
            {
                o.Retries = 2;
                o.RetryAfter = false;
            })).GetRequiredService<IWipDmClient>();
            var folder = await StandIn.Folder(client, StandIn.Unique("Locks"));
            var lineage = (await Version(client, folder.Urn)).Lineage.Urn;
            // Setting Reserved while impersonating ann makes ann the holder, so other users are
            // refused new versions.
            await client.UpdateLineages(new UpdateLineagesRequest
            {
                Lineages = new[] { new Lineage { Urn = lineage, Reserved = true } },
                Impersonation = new Impersonation { UserId = "ann" }
            });
            var sent = Service.Count("POST", "/versionedfiles");

            // Adding a version as bob hits the reservation; each attempt fails, and after its
            // retries the client throws LineageLockedException.
            await Assert.ThrowsAsync<LineageLockedException>(() => Version(client, null, lineage, impersonation: new Impersonation { UserId = "bob" }));

            // The first attempt plus two retries.
            Assert.Equal(sent + 3, Service.Count("POST", "/versionedfiles"));
            // ann holds the reservation and succeeds, and bob's attempts left no version behind,
            // so the new one is number 2.
            Assert.Equal(2, (await Version(client, null, lineage, impersonation: new Impersonation { UserId = "ann" })).VersionedFile.VersionNumber);
        }
    }
}
