/*
 * Drives the auscultation data layer end to end through a LanlariaKernel. It covers seeding by
 * each initializer, the StorageWorkerManager facade, the command and query buses, the
 * configuration files and the migrations. Each test disposes its kernel, and Restart provides
 * fresh services that must read what the earlier ones saved. The class belongs to
 * WorkingDirectoryCollection, so xUnit does not run it in parallel with other tests in that
 * collection. That matters because these tests share Auscultation.db and the Configs folder
 * through relative paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AuscultationType = Lanlaria.Medicine.Common.Models.Auscultation.AuscultationType;
using CommonModels = Lanlaria.Medicine.Common.Models.Auscultation;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation.Commands;
using Lanlaria.Medicine.Domain.Auscultation.Queries;
using Lanlaria.Medicine.Domain.Auscultation.DbInitializers;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Ninject;
using Xunit;

namespace RobotPatient.Tests
{
    [Collection(WorkingDirectoryCollection.Name)]
    public class AuscultationDatabaseTests
    {
        /// <summary>
        /// Each row gives an initializer and the dot, pathology and sound counts it must leave. The
        /// robot and human rows expect the same numbers.
        /// </summary>
        [Theory]
        [InlineData(typeof(RobotPatientAuscultationInitializer), 21, 22, 307)]
        [InlineData(typeof(PhisicalPatientAuscultationInitializer), 28, 54, 457)]
        [InlineData(typeof(HumanEnvoirimentAuscultationInitializer), 21, 22, 307)]
        public void EachMannequinTypeSeedsItsDatabaseOnceAndWritesItsConfigs(Type initializer, int dots, int pathologies, int sounds)
        {
            using (var lanlaria = new LanlariaKernel())
            {
                // The second pass runs after Restart against the database the first pass left.
                // Equal counts in both passes show that a second start adds no rows.
                for (var start = 0; start < 2; start++)
                {
                    // The instance is thrown away; the test relies on resolving the initializer
                    // alone to seed the database and write the configs.
                    lanlaria.Kernel.Get(initializer);
                    var context = lanlaria.Kernel.Get<IDataContext>();
                    Assert.Equal(dots, context.Query<Dot>().Count());
                    Assert.Equal(pathologies, context.Query<Pathology>().Count());
                    Assert.Equal(sounds, context.Query<Sound>().Count());
                    // Both configuration defaults must hold one entry per seeded dot, for example
                    // 21 for the robot patient.
                    Assert.Equal(dots, AuscultationDotsConfiguration.Defalult.Dots.Count);
                    Assert.Equal(dots, AuscultationLightsConfiguration.Defalult.Dots.Count);

                    // Every pathology lists one dot with its sound for each of its sounds.
                    var storage = new StorageWorkerManager(lanlaria.Kernel.Get<ICommandBus>(), lanlaria.Kernel.Get<IQueryBus>());
                    // ToList materializes the distinct types first, so the storage calls then run
                    // over an in-memory list.
                    var listed = context.Query<Pathology>().Select(p => p.Type).Distinct().ToList()
                        .SelectMany(storage.GetPathologiesByAuscultationType).ToList();
                    Assert.Equal(pathologies, listed.Count);
                    // Only sounds whose path starts with Sounds/ are counted, so any dot with a
                    // path in another form makes the sum fall short of the row's count.
                    Assert.Equal(sounds, listed.Sum(p => p.Dots.Count(d => d.Sound.Path.StartsWith("Sounds/"))));
                    lanlaria.Restart();
                }
                // The files are checked once, after both passes, by their relative paths in the
                // working directory.
                Assert.True(File.Exists("Auscultation.db"));
                Assert.Contains("ЗЛ4", File.ReadAllText("Configs/AuscultationDotsConfiguration.conf"));
                Assert.Contains("ЗЛ4", File.ReadAllText("Configs/AuscultationLightsConfiguration.conf"));
            }
        }

        [Fact]
        public void StorageWorkerManagerListsPathologiesDotsTypesAndMarks()
        {
            using (var lanlaria = new LanlariaKernel())
            {
                lanlaria.Kernel.Get<RobotPatientAuscultationInitializer>();
                var storage = new StorageWorkerManager(lanlaria.Kernel.Get<ICommandBus>(), lanlaria.Kernel.Get<IQueryBus>());
                // The robot patient seeds exactly these two types. OrderBy makes the comparison
                // independent of the order in which storage returns them.
                Assert.Equal(new[] { AuscultationType.Lungs, AuscultationType.HeartInFront },
                    storage.GetAuscultationTypesConfiguration().OrderBy(type => type).ToArray());
                // Sixteen of the robot's 21 dots are lung dots.
                Assert.Equal(16, storage.GetAllDotsByAuscultationType(AuscultationType.Lungs).Count);

                // This is the only mark on ПП1, so Single succeeds. Removal later goes by the
                // mark's Id, not by its label.
                storage.AddMarkToDot("ПП1", 77);
                var mark = Assert.Single(storage.GetAllMarksByDotName("ПП1"));
                Assert.Equal(77, mark.Label);

                // The scenarios hold heart and lung dots; each dot carries its sound and its marks.
                var scenarios = storage.GetPathologiesByAuscultationType(AuscultationType.Scenario);
                Assert.Equal(new[] { "Сценарий1", "Сценарий2" }, scenarios.Select(p => p.Name));
                // 21 equals the robot patient's total dot count in the theory above, so the first
                // scenario uses every dot.
                Assert.Equal(21, scenarios[0].Dots.Count);
                var dot = scenarios[0].Dots.Single(d => d.Name == "ПП1");
                // The sound number comes back as a zero-padded string, so it is compared as text.
                Assert.Equal("072", dot.Sound.GetSoundNumber());
                // The mark added above appears in the scenario dot's DummyId collection, which
                // shows that scenario dots are read together with their marks.
                Assert.Equal(77, Assert.Single(dot.DummyId).Label);

                storage.RemoveMarkFromDot(mark.Id);
                Assert.Empty(storage.GetAllMarksByDotName("ПП1"));
            }
        }

        [Fact]
        public void CommandsAndQueriesChangeTheDatabaseThroughTheBuses()
        {
            using (var lanlaria = new LanlariaKernel())
            {
                var commands = lanlaria.Kernel.Get<ICommandBus>();
                var queries = lanlaria.Kernel.Get<IQueryBus>();
                // The schema is created here with no seeding, which is why the final check expects
                // dot A alone to remain.
                commands.Handle(new InitDatabaseCommand());
                commands.Handle(new CreateDotCommand(new List<CreateDot> { new CreateDot("A", AuscultationType.Heart), new CreateDot("B", AuscultationType.Heart) }));
                commands.Handle(new CreatePathologyCommand(new List<CreatePathology> { new CreatePathology("P", "", AuscultationType.Heart) }));
                // The generated ids are read back by name so they can be fed to the sound and
                // update commands.
                var dotId = queries.Query<GetDotIdByNameQuery, int>(new GetDotIdByNameQuery("B"));
                var pathologyId = queries.Query<GetPathologyIdByNameQuery, int>(new GetPathologyIdByNameQuery("P"));
                commands.Handle(new CreateSoundCommand(new List<CreateSound> { new CreateSound("Sounds/001.mp3", "", dotId, pathologyId, AuscultationType.Heart) }));
                var soundId = queries.Query<GetSoundByDotAndPathologyQuery, Sound>(new GetSoundByDotAndPathologyQuery(dotId, pathologyId)).Id;

                // This renames B to B2. After the restart, 8 is read back as the dot's DotId while
                // its row Id is still dotId.
                commands.Handle(new UpdateDotCommand(dotId, AuscultationType.Heart, "B2", 7, 8));
                commands.Handle(new UpdatePathologyCommand(pathologyId, AuscultationType.Heart, "P2", "d"));
                commands.Handle(new UpdateSoundCommand(soundId, "Sounds/002.mp3", "", dotId, pathologyId, AuscultationType.Heart));
                // The mark is attached by the new name B2, so the rename must already be saved
                // when this command runs.
                commands.Handle(new CreateDummyDotCommand("B2", 5));
                var mark = queries.Query<GetDummyDotsQuery, IEnumerable<DummyDot>>(new GetDummyDotsQuery()).Single();
                // This sets the mark's label to 6 while keeping its DotId and Id unchanged.
                commands.Handle(new UpdateDummyDotCommand(6, mark.DotId, mark.Id));

                // A new context reads what was saved; the renumbered dot keeps its mark.
                lanlaria.Restart();
                // The buses from before Restart are not reused; fresh ones come from the restarted
                // kernel.
                queries = lanlaria.Kernel.Get<IQueryBus>();
                Assert.Equal(dotId, queries.Query<GetDotIdByNameQuery, int>(new GetDotIdByNameQuery("B2")));
                Assert.Equal(pathologyId, queries.Query<GetPathologyIdByNameQuery, int>(new GetPathologyIdByNameQuery("P2")));
                Assert.Equal("Sounds/002.mp3", queries.Query<GetSoundByDotAndPathologyQuery, Sound>(new GetSoundByDotAndPathologyQuery(dotId, pathologyId)).Path);
                var dot = queries.Query<GetPathologysByAuscultationTypeQuery, IEnumerable<CommonModels.Pathology>>(
                    new GetPathologysByAuscultationTypeQuery(AuscultationType.Heart)).Single().Dots.Single();
                Assert.Equal(8, dot.DotId);
                Assert.Equal(6, Assert.Single(dot.DummyId).Label);

                commands = lanlaria.Kernel.Get<ICommandBus>();
                // The sound and the mark are deleted before the dot and the pathology. The checks
                // then expect only dot A and no rows in the other three tables.
                commands.Handle(new DeleteSoundCommand(soundId));
                commands.Handle(new DeleteDummyDotCommand(mark.Id));
                commands.Handle(new DeleteDotCommand(dotId));
                commands.Handle(new DeletePathologyCommand(pathologyId));
                var context = lanlaria.Kernel.Get<IDataContext>();
                Assert.Equal(new[] { "A" }, context.Query<Dot>().Select(d => d.Name));
                Assert.False(context.Query<Pathology>().Any() || context.Query<Sound>().Any() || context.Query<DummyDot>().Any());
            }
        }

        [Fact]
        public void LabelsEditedInTheDotsConfigurationReachTheDatabaseAtTheNextStart()
        {
            using (var lanlaria = new LanlariaKernel())
            {
                lanlaria.Kernel.Get<RobotPatientAuscultationInitializer>();
                new StorageWorkerManager(lanlaria.Kernel.Get<ICommandBus>(), lanlaria.Kernel.Get<IQueryBus>()).AddMarkToDot("ПП1", 77);
                var configuration = AuscultationDotsConfiguration.Defalult;
                // The label 78 goes only into the configuration file, while the database still
                // holds 77.
                configuration.Dots.Single(d => d.Name == "ПП1").DummysId.Add(new DummyDot { Label = 78 });
                configuration.Save();

                lanlaria.Restart();
                lanlaria.Kernel.Get<RobotPatientAuscultationInitializer>();
                // Single shows that at start the initializer replaced the database marks from the
                // file: the 77 row is gone and only 78 is left.
                Assert.Equal(78, lanlaria.Kernel.Get<IDataContext>().Query<DummyDot>().Single().Label);
            }
        }

        [Fact]
        public void TheMigrationsMatchTheDataContextModel()
        {
            using (var lanlaria = new LanlariaKernel())
            {
                var context = (DbContext)lanlaria.Kernel.Get<IDataContext>();
                // This is the model the migrations assembly records, compared below with the model
                // built from the current entities.
                var snapshot = context.GetService<IMigrationsAssembly>().ModelSnapshot.Model;
                // The result is false only if the migrations already cover every entity, column
                // and relationship of the context.
                Assert.False(context.GetService<IMigrationsModelDiffer>().HasDifferences(snapshot, context.Model));
                context.Database.Migrate();
                // After Migrate, every migration in the assembly has been applied, so none is
                // pending.
                Assert.Empty(context.Database.GetPendingMigrations());
            }
        }
    }
}
