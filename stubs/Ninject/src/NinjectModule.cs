// Stand-in replacement for Ninject (not served): the module base class that 009 derives from.
using Ninject.Syntax;

namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        /// <summary>
        /// Set by the kernel before it calls Load.
        /// </summary>
        public IKernel Kernel { get; internal set; }

        public abstract void Load();

        protected BindingSyntax<T> Bind<T>()
        {
            return Kernel.Bind<T>();
        }
    }
}
