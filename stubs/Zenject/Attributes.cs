// Stands in for Zenject's injection attributes: [Inject], [InjectOptional], [PostInject].
using System;

namespace Zenject
{
    /// <summary>Marks a field (or property) that the container fills in after construction.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false)]
    public class InjectAttribute : Attribute
    {
    }

    /// <summary>Like [Inject], but left at its default when nothing is bound; also for constructor parameters.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false)]
    public class InjectOptionalAttribute : Attribute
    {
    }

    /// <summary>Marks a method called after field injection; its parameters are resolved.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class PostInjectAttribute : Attribute
    {
    }
}
