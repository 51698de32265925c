// Stand-in for Zenject's [Inject]: marks methods (any access, also inherited) and fields the container fills.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
    }
}
