/*
 * Checks that events published through EventPublisher reach handlers subscribed with
 * EventSubscriptions.Add, across a global container and a scene container built as its child, both
 * using BindEventBus. It also checks that EventSubscriptions.Remove stops delivery. Handlers
 * record into the static Handled list, which the first test clears before each publish round.
 */
using System.Collections.Generic;
using Events.MenuEvents;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class EventBusTests : TestWorld
    {
        static readonly List<string> Handled = new List<string>();

        class GlobalHandler : IEventHandler<SettingsButtonClicked>
        {
            public void Handle(SettingsButtonClicked eventMessage) { Handled.Add("global"); }
        }

        class SceneHandler : IEventHandler<SettingsButtonClicked>, IEventHandler<PlayButtonClicked>
        {
            public void Handle(SettingsButtonClicked eventMessage) { Handled.Add("scene"); }
            public void Handle(PlayButtonClicked eventMessage) { Handled.Add("play"); }
        }

        [Fact]
        public void PublishedEventReachesGlobalAndSceneHandlersUntilRemoved()
        {
            Handled.Clear();
            DiContainer global = SceneCompositionRoot.Run(null, new Bindings(BindEventBus));
            // Each handler is subscribed after its container is built. SettingsButtonClicked
            // reaches the global handler before the scene one, and only SceneHandler handles
            // PlayButtonClicked.
            EventSubscriptions.Add<GlobalHandler>();
            SceneCompositionRoot.Run(global, new Bindings(BindEventBus));
            EventSubscriptions.Add<SceneHandler>();

            EventPublisher.Publish(new SettingsButtonClicked());
            EventPublisher.Publish(new PlayButtonClicked());
            Assert.Equal(new[] { "global", "scene", "play" }, Handled);

            EventSubscriptions.Remove<SceneHandler>();
            Handled.Clear();
            EventPublisher.Publish(new SettingsButtonClicked());
            EventPublisher.Publish(new PlayButtonClicked());
            Assert.Equal(new[] { "global" }, Handled);
        }

        [Fact]
        public void EventWithoutHandlersAndRemovalOfAbsentHandlerAreFine()
        {
            SceneCompositionRoot.Run(null, new Bindings(BindEventBus));
            EventSubscriptions.Remove<GlobalHandler>();
            // Passes as long as neither removing a handler that was never subscribed nor
            // publishing an event nobody handles throws.
            EventPublisher.Publish(new QuitButtonClicked());
        }
    }
}
