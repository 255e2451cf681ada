// Stands in for Zenject's small support types: IFactory, InjectContext, ZenjectResolveException, IInstantiator, ITickable, ModestTree.
using System;
using UnityEngine;

namespace ModestTree
{
}

namespace Zenject
{
    /// <summary>Non-generic base of the IFactory&lt;..&gt; fragments in src/Zenject.</summary>
    public interface IFactory
    {
    }

    /// <summary>What is being resolved, and for which object; passed to binding conditions.</summary>
    public class InjectContext
    {
        public DiContainer Container;
        /// <summary>Type of the object being built (null for a direct Resolve/ResolveAll).</summary>
        public Type ObjectType;
        public object ObjectInstance;
        /// <summary>Type that is asked for.</summary>
        public Type MemberType;
        public string MemberName;
        public bool Optional;

        public InjectContext()
        {
        }

        public InjectContext(DiContainer container, Type memberType, Type objectType = null, string memberName = null, bool optional = false)
        {
            Container = container;
            MemberType = memberType;
            ObjectType = objectType;
            MemberName = memberName;
            Optional = optional;
        }
    }

    /// <summary>Thrown when a required dependency cannot be resolved or a binding is invalid.</summary>
    public class ZenjectResolveException : Exception
    {
        public ZenjectResolveException(string message) : base(message)
        {
        }

        public ZenjectResolveException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>Creates objects and prefab clones with their dependencies filled in.</summary>
    public interface IInstantiator
    {
        T Instantiate<T>();
        object Instantiate(Type type);
        GameObject InstantiatePrefab(GameObject prefab);
        GameObject InstantiatePrefab(bool includeInactive, GameObject prefab);
    }

    /// <summary>Ticked once a frame by the scene's composition root.</summary>
    public interface ITickable
    {
        void Tick();
    }
}
