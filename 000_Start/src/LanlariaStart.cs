using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using Drabevex.Medicine.Network.Abstractions;
using Drabevex.Medicine.Network.Adapters;
using Drabevex.Medicine.Network.Utils;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.Cpr;
using Lanlaria.Medicine.Core.DataProviders;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Dummy.PupilInterfaces;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.Services;
using Lanlaria.Medicine.Core.Services.DummyServices;
using Lanlaria.Medicine.Core.Services.DummyServices.PupilServices;
using Lanlaria.Medicine.Domain.Auscultation;
using Lanlaria.Medicine.Domain.Auscultation.DbInitializers;
using Lanlaria.Medicine.Domain.Configuration;
using Lanlaria.Medicine.Domain.Infrastructure;
using Ninject;
using Serilog;

namespace RobotPatient.Start
{
    /// <summary>
    /// Step 1 of the start: the Lanlaria kernel with 009's modules and the bindings that nothing in
    /// the parts makes, the database seeded for the robot patient, and every Core service created.
    /// </summary>
    public static class LanlariaStart
    {
        /// <summary>
        /// Sounds are sent to the mannequin by number, which plays them.
        /// </summary>
        public const PlayingSoundType SoundMode = PlayingSoundType.OnlyDevice;

        /// <summary>
        /// The service interfaces of the Core, each bound to its one class.
        /// </summary>
        public static readonly Type[] Services =
        {
            typeof(IDummyStateService), typeof(IBatteryChargeService), typeof(ICyanosisService), typeof(IPumpController),
            typeof(IExcursionService), typeof(ISweatService), typeof(IPulseService), typeof(IPrecordialDomainService),
            typeof(IPupilServiceFullControl), typeof(IEyeService), typeof(IEyeManager), typeof(IPupilService),
            typeof(IHardwareSoundService), typeof(IAuscultationBacklightService), typeof(IAuscultationService),
            typeof(IArterialPressureService), typeof(IDefibrillatorService), typeof(ICprMonoSessionService), typeof(ICprSessionService)
        };

        public static IKernel CreateKernel()
        {
            var configuration = CoreConfiguration.Default;
            var kernel = new StandardKernel(new DependencyModule(), new DependencyDomain());
            kernel.Bind<ICommandBus>().To<CommandBus>().InSingletonScope();
            kernel.Bind<IQueryBus>().To<QueryBus>().InSingletonScope();
            kernel.Bind<ILogger>().ToConstant(new LoggerConfiguration().WriteTo.File("Logs/Lanlaria.txt").CreateLogger());

            // The mannequin is on the serial port when the system has it, else on its TCP address.
            kernel.Bind<IHardwareAdapter>().ToConstant(SerialPort.GetPortNames().Contains(configuration.ComPort)
                ? (IHardwareAdapter)new SerialPortDataAdapter(new SerialPortConnectionInfo(configuration.ComPort, 9600))
                : new TcpClientDataAdapter(new TcpConnectionInfo(IPAddress.Parse(configuration.DummyIp), configuration.DummyPort)));
            kernel.Bind<IDummyDataProvider>().To<DummyDataProvider>().InSingletonScope();
            kernel.Bind<IArterialPressureDataProvider>().ToConstant(new ArterialPressureDataProvider(
                new TcpClientDataAdapter(new TcpConnectionInfo(IPAddress.Parse(configuration.ArterialPressureIp), configuration.ArterialPressurePort))));
            var defibrillatorListener = new TcpListenerDataAdapter(CprModuleConfiguration.GetInstance().Network.Port2);
            defibrillatorListener.Start();
            kernel.Bind<ITcpDataListener>().ToConstant(defibrillatorListener);
            kernel.Bind<IDefibrillatorDataProvider>().To<DefibrillatorDataProvider>().InSingletonScope();

            kernel.Bind<IDummyStateService>().To<DummyStateService>().InSingletonScope();
            kernel.Bind<IBatteryChargeService>().To<BatteryChargeService>().InSingletonScope();
            kernel.Bind<ICyanosisService>().To<CyanosisService>().InSingletonScope();
            kernel.Bind<IPumpController>().To<PumpController>().InSingletonScope();
            kernel.Bind<IExcursionService>().To<ExcursionService>().InSingletonScope();
            kernel.Bind<ISweatService>().To<SweatService>().InSingletonScope();
            kernel.Bind<IPulseService>().To<PulseService>().InSingletonScope();
            kernel.Bind<IPrecordialDomainService>().To<PrecordialDomainService>().InSingletonScope();
            kernel.Bind<IPupilServiceFullControl>().To<PupilServiceFullControl>().InSingletonScope();
            kernel.Bind<IEyeService>().To<EyeService>().InSingletonScope();
            kernel.Bind<IEyeManager>().To<EyeManagerService>().InSingletonScope();
            kernel.Bind<IPupilService>().To<Lanlaria.Medicine.Core.Services.DummyServices.PupilServices.PupilService>().InSingletonScope();
            kernel.Bind<IHardwareSoundService>().To<HardwareSoundService>().InSingletonScope();
            kernel.Bind<IAuscultationBacklightService>().To<AuscultationBacklightService>().InSingletonScope();
            kernel.Bind<IAuscultationService>().ToMethod(ctx => new AuscultationService(SoundMode,
                ctx.Kernel.Get<ICommandBus>(), ctx.Kernel.Get<IQueryBus>(), ctx.Kernel.Get<IDummyDataProvider>())).InSingletonScope();
            kernel.Bind<IArterialPressureService>().ToMethod(ctx =>
                new ArterialPressureService(ctx.Kernel.Get<IDummyDataProvider>(), SoundMode, ctx.Kernel.Get<IArterialPressureDataProvider>())).InSingletonScope();
            kernel.Bind<IDefibrillatorService>().To<DefibrillatorService>().InSingletonScope();
            kernel.Bind<ICprMonoSessionService>().To<CprMonoSessionService>().InSingletonScope();
            kernel.Bind<ICprSessionService>().To<CprSessionService>().InSingletonScope();
            return kernel;
        }

        /// <summary>
        /// Seeds the database for the robot patient and creates every service, so that each
        /// constructor sends its defaults to the mannequin and subscribes to its events.
        /// </summary>
        public static IKernel Start()
        {
            var kernel = CreateKernel();
            kernel.Get<RobotPatientAuscultationInitializer>();
            foreach (var service in Services)
            {
                kernel.Get(service);
            }
            // The eye service blinks and the full-control service drives the pupils; the other two stay quiet.
            kernel.Get<IEyeManager>().SetManualMode(true);
            kernel.Get<IPupilService>().SetManualMode();
            return kernel;
        }

        /// <summary>
        /// Disposes the services and links that hold threads, sockets or timers.
        /// </summary>
        public static void Stop(IKernel kernel)
        {
            foreach (var disposable in Services.Select(kernel.Get).Concat(new[] { kernel.Get<ITcpDataListener>() }).OfType<IDisposable>())
            {
                disposable.Dispose();
            }
        }
    }
}
