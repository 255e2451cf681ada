using Zenject;

/// <summary>
/// Installed by the menu scene; it adds no bindings of its own.
/// </summary>
public class AutoBindInstaller : Installer
{
    public override void InstallBindings()
    {
    }
}
