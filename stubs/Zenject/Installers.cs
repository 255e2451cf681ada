// Stands in for Zenject's Installer, MonoInstaller and ExecutionOrderInstaller.
using UnityEngine;

namespace Zenject
{
    /// <summary>Plain installer, run through DiContainer.Install&lt;T&gt;().</summary>
    public abstract class Installer : IInstaller
    {
        [Inject]
        public DiContainer Container { get; set; }

        public virtual bool IsEnabled
        {
            get { return true; }
        }

        public abstract void InstallBindings();
    }

    /// <summary>Installer component; the scene's composition root sets Container and calls InstallBindings.</summary>
    public abstract class MonoInstaller : MonoBehaviour, IInstaller
    {
        public DiContainer Container { get; set; }

        public virtual bool IsEnabled
        {
            get { return true; }
        }

        public abstract void InstallBindings();
    }

    /// <summary>Sets the order of Initialize (and Tick/Dispose): lower first; types not listed have 0.</summary>
    public class ExecutionOrderInstaller : Installer
    {
        public static void BindPriority<T>(DiContainer container, int priority)
        {
            container.SetPriority(typeof(T), priority);
        }

        public override void InstallBindings()
        {
        }
    }
}
