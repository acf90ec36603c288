/*
 * Registers one prebuilt GrishaDataProvider as IGrishaDataProvider, with a Serilog logger writing
 * to a timestamp-named file under Logs in the base directory. The provider reads the configuration
 * and builds its adapter while the module loads.
 */
using System;
using System.Globalization;
using System.IO;
using Autofac;
using SymeTix.Core.DateProdivers;
using SymeTix.Core.Infrastructure.Providers;
using Serilog;

namespace SymeTix.Core.Infrastructure
{
    public class DependencyModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            var serilogger = new LoggerConfiguration().WriteTo.File(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs",
                $"Log_{DateTime.Now.ToString("dd.MM.yyyy-HH_mm_ss", CultureInfo.InvariantCulture)}.txt")).CreateLogger();

            builder.RegisterInstance(new GrishaDataProvider(serilogger)).As<IGrishaDataProvider>();

            base.Load(builder);
        }

    }
}
