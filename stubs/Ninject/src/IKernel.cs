// Stand-in replacement for Ninject (not served): the kernel members that the parts and the start call.
using System;
using Ninject.Syntax;

namespace Ninject
{
    /// <summary>
    /// Holds the bindings and creates what is asked for through them.
    /// </summary>
    public interface IKernel
    {
        BindingSyntax<T> Bind<T>();
        T Get<T>();
        object Get(Type service);
    }
}
