/*
 * Installer contract: a read-only IsEnabled flag and an InstallBindings method.
 */
namespace Zenject
{
    public interface IInstaller
    {
        bool IsEnabled
        {
            get;
        }

        void InstallBindings();
    }
}
