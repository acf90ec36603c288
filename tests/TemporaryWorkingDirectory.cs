using System;
using System.IO;
using System.Reflection;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;
using Ninject;
using SymeTix.Core.Configuration;
using Xunit;

namespace RobotPatient.Tests
{
    /// <summary>
    /// Tests that use the working directory (databases, Configs/*.conf, settings) run one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class WorkingDirectoryCollection
    {
        public const string Name = "Working directory";
    }

    /// <summary>
    /// An empty working directory for one test, with the settings read afresh from it.
    /// </summary>
    public class TemporaryWorkingDirectory : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public TemporaryWorkingDirectory()
        {
            Directory.CreateDirectory(Path);
            Directory.SetCurrentDirectory(Path);
            ReloadSettings();
        }

        /// <summary>
        /// As at a new start of the program: the settings singletons are loaded again from Configs/.
        /// </summary>
        public static void ReloadSettings()
        {
            foreach (var type in new[] { typeof(AuscultationDotsConfiguration), typeof(AuscultationLightsConfiguration),
                typeof(DummyConfiguration), typeof(ArterialPressureDotsConfiguration), typeof(SymeTixConfiguration),
                typeof(VersionCollectionConfiguration) })
                type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(Lanlaria.Medicine.Domain.Configuration.EyeConfiguration).TypeInitializer.Invoke(null, null);
            typeof(Lanlaria.Medicine.Core.Configuration.EyeConfiguration).TypeInitializer.Invoke(null, null);
            typeof(CoreConfiguration).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(CprModuleConfiguration).TypeInitializer.Invoke(null, null);
        }

        public virtual void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// The Lanlaria kernel as the program's start builds it: 009's modules and the buses.
    /// </summary>
    public class LanlariaKernel : TemporaryWorkingDirectory
    {
        public IKernel Kernel { get; private set; }

        public LanlariaKernel()
        {
            Restart();
        }

        /// <summary>
        /// A new start on the same working directory: settings read again, a new kernel and data context.
        /// </summary>
        public void Restart()
        {
            ReloadSettings();
            Kernel = new StandardKernel(new DependencyModule(), new DependencyDomain());
            Kernel.Bind<ICommandBus>().To<CommandBus>();
            Kernel.Bind<IQueryBus>().To<QueryBus>();
        }
    }

}
