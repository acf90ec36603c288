// Stand-in replacement for Ninject.Extensions.Conventions (not served): the assembly scan that
// 009's DependencyDomain calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Ninject.Extensions.Conventions
{
    public static class ConventionsExtensions
    {
        public static void Bind(this IKernel kernel, Action<ConventionSyntax> configure)
        {
            configure(new ConventionSyntax((StandardKernel)kernel));
        }
    }

    public class ConventionSyntax
    {
        private readonly StandardKernel kernel;
        private IEnumerable<Type> types = Enumerable.Empty<Type>();

        internal ConventionSyntax(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        /// <summary>
        /// Takes the types of the assembly whose code calls this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConventionSyntax FromThisAssembly()
        {
            types = Assembly.GetCallingAssembly().GetTypes();
            return this;
        }

        public ConventionSyntax SelectAllClasses()
        {
            types = types.Where(type => type.IsClass && !type.IsAbstract && type.IsPublic);
            return this;
        }

        /// <summary>
        /// Keeps the classes that implement a closed form of the given open generic interface.
        /// </summary>
        public ConventionSyntax InheritedFrom(Type openGeneric)
        {
            types = types.Where(type => type.GetInterfaces()
                .Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == openGeneric));
            return this;
        }

        /// <summary>
        /// Binds each class to its interface; a class with more than one interface is not bound.
        /// </summary>
        public void BindSingleInterface()
        {
            foreach (var type in types)
            {
                var interfaces = type.GetInterfaces();
                if (interfaces.Length == 1)
                    kernel.Bind(interfaces[0]).Factory = k => k.Create(type);
            }
        }
    }
}
