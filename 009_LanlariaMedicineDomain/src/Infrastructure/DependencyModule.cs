/*
 * Binds IDataContext to a single DataContext that uses the default SQLite options; it is created
 * when the module loads and shared by every resolution.
 */
using Ninject.Modules;
using Microsoft.EntityFrameworkCore;
using Lanlaria.Medicine.DataAccess;
using Lanlaria.Medicine.DataAccess.Extensions;

namespace Lanlaria.Medicine.Domain.Infrastructure
{
    public class DependencyModule : NinjectModule
    {
        public override void Load()
        {
            var optionsBuilder = new DbContextOptionsBuilder<DataContext>();
            Bind<IDataContext>().ToConstant(new DataContext(optionsBuilder.UseDefaultSqLiteOptions())).InSingletonScope();
        }
    }
}
