using System;
using System.IO;
using System.Linq;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation;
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
        [Theory]
        [InlineData(typeof(RobotPatientAuscultationInitializer), 21, 22, 307)]
        [InlineData(typeof(PhisicalPatientAuscultationInitializer), 28, 54, 457)]
        [InlineData(typeof(HumanEnvoirimentAuscultationInitializer), 21, 22, 307)]
        public void EachMannequinTypeSeedsItsDatabaseOnceAndWritesItsConfigs(Type initializer, int dots, int pathologies, int sounds)
        {
            using (var lanlaria = new LanlariaKernel())
            {
                for (var start = 0; start < 2; start++)
                {
                    lanlaria.Kernel.Get(initializer);
                    var context = lanlaria.Kernel.Get<IDataContext>();
                    Assert.Equal(dots, context.Query<Dot>().Count());
                    Assert.Equal(pathologies, context.Query<Pathology>().Count());
                    Assert.Equal(sounds, context.Query<Sound>().Count());
                    Assert.Equal(dots, AuscultationDotsConfiguration.Defalult.Dots.Count);
                    Assert.Equal(dots, AuscultationLightsConfiguration.Defalult.Dots.Count);

                    // Every pathology lists one dot with its sound for each of its sounds.
                    var storage = new StorageWorkerManager(lanlaria.Kernel.Get<ICommandBus>(), lanlaria.Kernel.Get<IQueryBus>());
                    var listed = context.Query<Pathology>().Select(p => p.Type).Distinct().ToList()
                        .SelectMany(storage.GetPathologiesByAuscultationType).ToList();
                    Assert.Equal(pathologies, listed.Count);
                    Assert.Equal(sounds, listed.Sum(p => p.Dots.Count(d => d.Sound.Path.StartsWith("Sounds/"))));
                    lanlaria.Restart();
                }
                Assert.True(File.Exists("Auscultation.db"));
                Assert.Contains("ЗЛ4", File.ReadAllText("Configs/AuscultationDotsConfiguration.conf"));
                Assert.Contains("ЗЛ4", File.ReadAllText("Configs/AuscultationLightsConfiguration.conf"));
            }
        }

        [Fact]
        public void TheMigrationsMatchTheDataContextModel()
        {
            using (var lanlaria = new LanlariaKernel())
            {
                var context = (DbContext)lanlaria.Kernel.Get<IDataContext>();
                var snapshot = context.GetService<IMigrationsAssembly>().ModelSnapshot.Model;
                Assert.False(context.GetService<IMigrationsModelDiffer>().HasDifferences(snapshot, context.Model));
                context.Database.Migrate();
                Assert.Empty(context.Database.GetPendingMigrations());
            }
        }
    }
}
