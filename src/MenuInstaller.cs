/*
 * Sets up dependency injection for the menu scene. It binds the container itself as IInstantiator,
 * adds event subscription and publishing, installs the auto-bound types, and binds the menu
 * controller and the view found in the scene.
 */
using Zenject;
using Menu;
using GameSockets;

/// <summary>
/// Menu installer.
/// </summary>
public class MenuInstaller : MonoInstaller
{
    /// <summary>
    /// Installs the bindings.
    /// </summary>
    public override void InstallBindings()
    {
        Container.Rebind<IInstantiator>().ToSingleInstance(Container);

        Container.BindAllInterfacesToSingle<EventSubscriptions>();
        Container.BindAllInterfacesToSingle<EventPublisher>();

        Container.Install<AutoBindInstaller>();

        Container.BindAllInterfacesToSingle<MenuController>();
        Container.Bind<MenuView>().ToInstance(Finder.Find<MenuView>());
    }
}
