/*
 * Bound as IInitializable by TreeInstaller, but its Initialize is empty, so it has no effect at
 * startup.
 */
using Event = UnityEngine.Event;
using EKeyCode = UnityEngine.KeyCode;
using Events;
using UnityEngine;
using Zenject;
using DaldaRex.Optimization;
using DaldaRex.Optimization.Collections;

namespace Tree
{
    public class TreeStoreController : IInitializable
    {
        public void Initialize()
        {
            
        }
    }
}
