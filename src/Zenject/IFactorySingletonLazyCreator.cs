using System;
using System.Collections.Generic;

namespace Zenject
{
    // Lazy version provides these extra methods for more control of lifetime
    public interface IFactorySingletonLazyCreator
    {
        IEnumerable<ZenjectResolveException> ValidateBinding(InjectContext context);

        object GetInstance(InjectContext context);

        /// <summary>
        /// Pair every IncRefCount with a DecRefCount so the count stays balanced.
        /// </summary>
        void DecRefCount();

        void IncRefCount();
    }
}
