using Autofac;
using Microsoft.EntityFrameworkCore;
using SymeTix.Core.Configuration;
using SymeTix.DataAccessCore;
using SymeTix.DataAccessCore.Extensions;
using SymeTix.DataAccessCore.Models;

namespace RobotPatient.Start
{
    /// <summary>
    /// Step 3 of the start: the trainer's container, with the manikin link of SymeTix.Core's module
    /// (it connects at once) and the repository over the trainer's database, its scenarios built for
    /// the configured version.
    /// </summary>
    public static class SymeTixStart
    {
        public static IContainer Start()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new SymeTix.Core.Infrastructure.DependencyModule());
            builder.Register(context => new DataContext(new DbContextOptionsBuilder<DataContext>().UseDefaultSqLiteOptions()))
                .As<IDataContext>().SingleInstance();
            builder.RegisterType<Repository>().As<IRepository>().SingleInstance();
            var container = builder.Build();

            var version = SymeTixConfiguration.Default.VersionConfiguration;
            container.Resolve<IRepository>().UpdateScenarios(count: version.ScenarioCount,
                hasClnicalExam: version.HasClinicalDeathExam, hasComa: version.HasComa,
                hasArterialBlood: version.HasArterialBlood, hasBrokenLeg: version.HasBrokenLeg,
                hasClinicalDeathWithArterialBlood: version.HasClinicalDeathWithArterialBlood,
                hasVentilationFreeReanimation: version.HasVentilationFreeReanimation,
                hasVentilationFreeReanimationExam: version.HasVentilationFreeReanimationExam);
            return container;
        }
    }
}
