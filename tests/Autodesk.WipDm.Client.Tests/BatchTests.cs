using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.WipDm.Client.Entities;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    /// <summary>Against a stand-in that refuses batches of more than 2, so each call here must split.</summary>
    public class BatchTests : ServiceTests<SmallLimitStandIn>, IClassFixture<SmallLimitStandIn>
    {
        public BatchTests(SmallLimitStandIn service) : base(service)
        {
        }

        /// <summary>
        /// Creates a top folder with a unique name and count children named f0, f1 and so on under
        /// it, awaiting each create in turn so the children list is in creation order.
        /// </summary>
        private async Task<(Folder Top, List<Folder> Children)> Folders(int count)
        {
            var top = await StandIn.Folder(Client, StandIn.Unique("Batch"));
            var children = new List<Folder>();
            for (var i = 0; i < count; i++) children.Add(await StandIn.Folder(Client, "f" + i, top.Urn));
            return (top, children);
        }

        [Fact]
        public async Task Folder_batches_are_split_and_their_results_merged()
        {
            var (top, children) = await Folders(5);
            var urns = children.Select(f => f.Urn).ToList();
            await Assert.ThrowsAsync<WipDmException>(() => Client.GetEntities(new GetEntitiesRequest { Urns = new HashSet<string>(urns) }));

            var entities = await Paging.GetEntities(new GetEntitiesRequest { Urns = new HashSet<string>(urns) });
            // The merged answer keeps the asked-for order, and TotalCount must be summed over the
            // batches (batches of two give 2 + 2 + 1 = 5) rather than taken from one of them.
            Assert.Equal(urns, entities.SortedUrns);
            Assert.Equal(5, entities.TotalCount);

            var byPath = await Paging.GetEntitiesByPath(new GetEntitiesByPathRequest { StartingFolderUrn = top.Urn, Paths = new HashSet<string>(children.Select(f => f.Name)) });
            // The answers by path are merged into one lookup, so every child is found by its own
            // name whichever batch it came in.
            Assert.Equal(urns, children.Select(f => byPath[f.Name].Folder.Urn));

            var target = await StandIn.Folder(Client, "target", top.Urn);
            var jobs = await Paging.MoveFolders(new MoveFoldersRequest { TargetUrn = target.Urn, SourceFolderUrns = urns });
            // One job comes back per moved folder, in the order of the source URNs.
            Assert.Equal(urns, jobs.Select(j => j.EntityUrn));
            Assert.Equal(5, (await Paging.GetFolderContents(new GetFolderContentsRequest { Urn = target.Urn })).Folders.Count);

            await Paging.DeleteFolders(new DeleteFoldersRequest { FolderUrns = new HashSet<string>(urns) });
            // Reading the deleted folders gives an empty result rather than an error, so this
            // shows that every batch of the delete was sent.
            Assert.Empty((await Paging.GetEntities(new GetEntitiesRequest { Urns = new HashSet<string>(urns) })).SortedUrns);
        }

        [Fact]
        public async Task Relationship_batches_are_split_and_their_results_merged()
        {
            var (top, children) = await Folders(5);
            var file = (await FileTests.Version(Client, top.Urn)).VersionedFile.Urn;
            var urns = children.Select(f => f.Urn).ToList();

            await Paging.CreateRelationships(new CreateRelationshipsRequest
            {
                Relationships = urns.Select(urn => new Relationship { FromUrn = file, ToUrn = urn, Type = RelationshipType.Auxiliary }).ToList()
            });
            // With Parents, each folder is matched as the end of a relationship, so each of the
            // five finds the one link from the file.
            var query = new RelationshipQuery { StartNodeUrns = new HashSet<string>(urns), Direction = RelationshipQueryDirection.Parents };
            var found = await Paging.QueryRelationships(new QueryRelationshipsRequest { Query = query });

            Assert.Equal(urns, found.Relationships.Select(r => r.ToUrn));
            // The caller's query still holds all five URNs after the client has split it into
            // batches.
            Assert.Equal(urns, query.StartNodeUrns);
            // Each batch names the file once as the entity at the other end, so the merged list
            // holds it once per batch: five start nodes in batches of two make three.
            Assert.Equal(Enumerable.Repeat(file, 3), found.SortedUrns);
        }

        [Fact]
        public async Task File_batches_are_split_and_their_results_merged()
        {
            var (top, children) = await Folders(1);
            var file = (await FileTests.Version(Client, top.Urn)).VersionedFile.Urn;
            // Five statics with temporary URNs t0 to t4 and an Includes link from the file to each
            // are sent in one call with the plain client. The service puts the created URNs in
            // place of the temporary ones in those links.
            var statics = (await Client.CreateStatics(new CreateStaticsRequest
            {
                Statics = Enumerable.Range(0, 5).Select(i => new Static { TempUrn = "t" + i }).ToList(),
                Relationships = Enumerable.Range(0, 5).Select(i => new Relationship { FromUrn = file, ToUrn = "t" + i, Type = RelationshipType.Includes }).ToList()
            })).Body.Statics.Select(s => s.Urn).ToList();
            var lineages = new List<VersionAndLineage>();
            for (var i = 0; i < 3; i++) lineages.Add(await FileTests.Version(Client, top.Urn));
            var target = children[0].Urn;
            const string missing = "urn:adsk.wipstub:fs.file:co.missing";

            // Six static files, one of them unknown, and three lineages are moved into the child
            // folder. The unknown one must come back as the only error, while the others keep
            // their order across batches.
            var moved = await Paging.MoveObjects(new MoveObjectsRequest
            {
                StaticFiles = statics.Append(missing).Select(urn => new StaticFile { Urn = urn, ParentFolderUrn = target }).ToList(),
                VersionedFiles = lineages.Select(l => new VersionAndLineage { Lineage = new Lineage { Urn = l.Lineage.Urn, ParentFolderUrn = target }, VersionedFile = l.VersionedFile }).ToList()
            });
            Assert.Equal(statics, moved.StaticFiles.Select(s => s.Urn));
            Assert.Equal(lineages.Select(l => l.Lineage.Urn), moved.VersionedFiles.Select(v => v.Lineage.Urn));
            Assert.Equal(missing, Assert.Single(moved.Errors).Urn);

            var deleted = await Paging.DeleteLineages(new DeleteLineagesRequest { LineageUrns = new HashSet<string>(lineages.Select(l => l.Lineage.Urn)) });
            // Both the summed count and the merged list hold the three deleted lineages.
            Assert.Equal((3L, 3), (deleted.TotalCount.Value, deleted.VersionedFiles.Count()));

            var relationships = await Paging.DeleteStatics(new DeleteStaticsRequest { StaticUrns = new HashSet<string>(statics) });
            // Deleting the statics gives back the relationships removed with them, which point at
            // the created URNs in order and not at t0 to t4.
            Assert.Equal(statics, relationships.Select(r => r.ToUrn));
        }

        [Fact]
        public async Task A_failed_batch_clears_the_cached_system_data()
        {
            var (_, children) = await Folders(3);
            // Three real folders and one unknown URN make four URNs, more than one batch.
            var urns = new HashSet<string>(children.Select(f => f.Urn)) { "urn:adsk.wipstub:fs.folder:co.missing" };
            await Paging.GetEntities(new GetEntitiesRequest { Urns = urns });
            // Counts the system fetches made so far, after the read above has filled the client's
            // cache.
            var fetched = Service.Count("GET", "/system");

            // The unknown folder makes one batch of the delete fail with the not-found error.
            await Assert.ThrowsAsync<StorageNodeDoesNotExistException>(() => Paging.DeleteFolders(new DeleteFoldersRequest { FolderUrns = urns }));
            await Paging.GetEntities(new GetEntitiesRequest { Urns = urns });

            // Exactly one more fetch shows that the failure dropped the cached data and that the
            // next read loaded it once again.
            Assert.Equal(fetched + 1, Service.Count("GET", "/system"));
        }
    }
}
