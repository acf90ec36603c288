// Stand-in replacement for AustinHarris.JsonRpc (not served): marks a method that is called over JSON-RPC by its name.
using System;

namespace AustinHarris.JsonRpc
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JsonRpcMethodAttribute : Attribute
    {
    }
}
