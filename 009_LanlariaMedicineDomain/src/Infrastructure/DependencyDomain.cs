/*
 * Registers this assembly's command and query handlers and an AutoMapper mapper with Ninject. Load
 * scans for handlers first and then binds the mapper.
 */
using AutoMapper;
using Ninject;
using Ninject.Extensions.Conventions;
using Ninject.Modules;

namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public class DependencyDomain : NinjectModule
    {
        public override void Load()
        {
            CommandsQueries();
            BindMapper();
        }

        private void CommandsQueries()
        {
            // Binds each class in this assembly that derives from one of the handler interfaces to
            // that interface, so the buses can resolve handlers by their closed generic type.
            Kernel.Bind(x => x.FromThisAssembly().SelectAllClasses().InheritedFrom(typeof(ICommandHandler<>))
                .BindSingleInterface());
            Kernel.Bind(x => x.FromThisAssembly().SelectAllClasses().InheritedFrom(typeof(ICommandHandler<,>))
                .BindSingleInterface());
            Kernel.Bind(x => x.FromThisAssembly().SelectAllClasses().InheritedFrom(typeof(IQueryHandler<>))
                .BindSingleInterface());
            Kernel.Bind(x => x.FromThisAssembly().SelectAllClasses().InheritedFrom(typeof(IQueryHandler<,>))
                .BindSingleInterface());
        }

        private void BindMapper()
        {
            // Profiles are collected from this assembly, and the configuration is built once and
            // shared. Each IMapper request creates a new Mapper that resolves services through the
            // kernel.
            var mapperConfiguration = new MapperConfiguration(cfg => { cfg.AddProfiles(GetType().Assembly); });
            Bind<MapperConfiguration>().ToConstant(mapperConfiguration).InSingletonScope();
            Bind<IMapper>().ToMethod(ctx => new Mapper(mapperConfiguration, type => ctx.Kernel.Get(type)));
        }
    }
}
