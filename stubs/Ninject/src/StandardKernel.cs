// Stand-in replacement for Ninject (not served): bindings by service type, constructor injection,
// and self-binding of concrete classes, as the parts and the start use them.
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject.Modules;
using Ninject.Syntax;

namespace Ninject
{
    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Binding> bindings = new Dictionary<Type, Binding>();

        public StandardKernel(params NinjectModule[] modules)
        {
            Bind<IKernel>().ToConstant(this);
            foreach (var module in modules)
            {
                module.Kernel = this;
                module.Load();
            }
        }

        public BindingSyntax<T> Bind<T>()
        {
            return new BindingSyntax<T>(Bind(typeof(T)));
        }

        internal Binding Bind(Type service)
        {
            var binding = new Binding();
            bindings[service] = binding;
            return binding;
        }

        public T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        /// <summary>
        /// An unbound concrete class is created as itself; any other unbound type throws.
        /// </summary>
        public object Get(Type service)
        {
            if (bindings.TryGetValue(service, out var binding))
                return binding.Resolve(this);
            if (service.IsClass && !service.IsAbstract)
                return Create(service);
            throw new InvalidOperationException($"No binding is registered for {service}.");
        }

        /// <summary>
        /// Uses the public constructor with the most parameters and resolves each parameter.
        /// </summary>
        internal object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
        }
    }
}
