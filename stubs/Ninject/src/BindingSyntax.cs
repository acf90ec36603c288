// Stand-in replacement for Ninject (not served): the binding syntax that the parts and the start call.
using System;

namespace Ninject.Syntax
{
    public class BindingSyntax<T>
    {
        private readonly Binding binding;

        internal BindingSyntax(Binding binding)
        {
            this.binding = binding;
        }

        public BindingSyntax<T> To<TImplementation>() where TImplementation : T
        {
            binding.Factory = kernel => kernel.Create(typeof(TImplementation));
            return this;
        }

        public BindingSyntax<T> ToConstant(T value)
        {
            binding.Factory = kernel => value;
            return this;
        }

        public BindingSyntax<T> ToMethod(Func<IContext, T> method)
        {
            binding.Factory = kernel => method(new Context(kernel));
            return this;
        }

        public BindingSyntax<T> InSingletonScope()
        {
            binding.IsSingleton = true;
            return this;
        }
    }

    /// <summary>
    /// What a ToMethod factory is handed.
    /// </summary>
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    internal class Context : IContext
    {
        public Context(IKernel kernel)
        {
            Kernel = kernel;
        }

        public IKernel Kernel { get; }
    }

    /// <summary>
    /// How one service is made; a singleton keeps the first instance it made.
    /// </summary>
    internal class Binding
    {
        private object instance;
        public Func<StandardKernel, object> Factory { get; set; }
        public bool IsSingleton { get; set; }

        public object Resolve(StandardKernel kernel)
        {
            if (!IsSingleton)
                return Factory(kernel);
            return instance ?? (instance = Factory(kernel));
        }
    }
}
