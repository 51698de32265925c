// Stand-in for Zenject's [Inject]: marks methods (any access, also inherited) the container calls.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }
}
