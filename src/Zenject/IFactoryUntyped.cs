/*
 * Factory that creates T from loosely typed constructor arguments, with Validate reporting resolve
 * exceptions for the given extra types.
 */
using ModestTree;
using System;
using System.Collections.Generic;

namespace Zenject
{
    // See factory documentation
    public interface IFactoryUntyped<T>
    {
        T Create(params object[] constructorArgs);

        IEnumerable<ZenjectResolveException> Validate(params Type[] extraType);
    }
}
