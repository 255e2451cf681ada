/*
 * Wires up the tree scene and passes decoration commands on to TreeDecorationsController.
 * Initialize registers fifteen event handlers and then publishes CancelTree; that event's callback
 * publishes SceneInitialized. Dispose removes the same fifteen handlers. The other public methods
 * forward toy spawning, garland and tinsel picks, save, clear and cancel to the decorations
 * controller. SwitchMode swaps the view and edit layouts, turns every toy's pick collider on or
 * off, and starts a tree-scale coroutine on the view.
 */
using EventHandlers;
using Events;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Tree
{
    public class TreeController : IInitializable, IDisposable
    {
        private readonly TreeView _view;
        private readonly TreeDecorationsController _decorController;
        private readonly TreeData.ITree17DataController _dataController;

        public TreeController(TreeDecorationsController decorController, TreeView view, TreeData.ITree17DataController dataController)
        {
            _decorController = decorController;
            _view = view;
            _dataController = dataController;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.Tree.TreeBackToMapHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.TreeOpenStoreHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.TreeOpenShopHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.TreeOpenQuestsHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.SaveTreeHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.CancelTreeHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.TreeRemoveAllClickHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.TreeRemoveAllApplyHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.TreeEditModeHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.GiftTimerHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.GiftOpenHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.PayDecorEventHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.BuyDecorEventHandler>();

            EventSubscriptions.Add<EventHandlers.Tree.TreeDecorPickedHandler>();

            EventSubscriptions.Add<EventHandlers.GameEventHandlers.UpdateCoins>();

            // Published only after every Add above, so all handlers are registered before the
            // event goes out. SceneInitialized is published only when the event's callback is
            // invoked.
            EventPublisher.Publish(new Events.Tree.CancelTree(() =>
            {
                EventPublisher.Publish(new SceneInitialized());
            }));
        }

        /// <summary>
        /// Must mirror Initialize handler for handler: any subscription added there needs a
        /// matching Remove here, or it stays registered after the scene is disposed.
        /// </summary>
        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.Tree.TreeBackToMapHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.TreeOpenStoreHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.TreeOpenShopHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.TreeOpenQuestsHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.SaveTreeHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.CancelTreeHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.TreeRemoveAllClickHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.TreeRemoveAllApplyHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.TreeEditModeHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.GiftTimerHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.GiftOpenHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.PayDecorEventHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.BuyDecorEventHandler>();

            EventSubscriptions.Remove<EventHandlers.Tree.TreeDecorPickedHandler>();

            EventSubscriptions.Remove<EventHandlers.GameEventHandlers.UpdateCoins>();
        }

        public void SpawnToy(TreeDecorKind kind, Vector2 position, bool pick)
        {
            _decorController.SpawnToy(kind, position, pick);
        }

        public void GarlandPicked(TreeDecorKind kind, bool remove)
        {
            _decorController.GarlandPicked(kind, remove);
        }

        public void TinselPicked(TreeDecorKind kind, bool remove)
        {
            _decorController.TinselPicked(kind, remove);
        }

        public void SaveTree()
        {
            _decorController.SaveTree();
        }

        /// <summary>
        /// Clears before loading so LoadTree starts from an empty tree. Swapping the two calls
        /// would wipe the decorations that were just loaded.
        /// </summary>
        public void CancelTree()
        {
            _decorController.ClearTree();
            _decorController.LoadTree();
        }

        public void ClearTree()
        {
            _decorController.ClearTree();
        }

        /// <summary>
        /// In edit mode the edit layout is shown, the tree's UI item is disabled and every toy's
        /// pick collider is enabled so toys can be grabbed. Leaving edit mode reverses all three
        /// and recalculates gift points. The callback is passed through to TreeScale.
        /// </summary>
        public void SwitchMode(bool editMode, Action callback)
        {
            _view.ViewLayout.SetActive(!editMode);
            _view.EditLayout.SetActive(editMode);
            _view.treeUIItem.enabled = !editMode;

            // Searches the scene on every call, so toys spawned after a switch get their collider
            // state only on the next switch.
            TreeDraggableToy[] toys = Finder.FindAll<TreeDraggableToy>();
            foreach (TreeDraggableToy toy in toys)
            {
                toy.PickCollider.enabled = editMode;
            }

            if (!editMode)
            {
                _view.GiftScript.CalculatePoints();
            }

            _view.StartCoroutine(ScaleTreeCoroutine(editMode, callback));
        }

        /// <summary>
        /// Entering edit mode scales the tree to 1 at once. Leaving it waits for the end of the
        /// current frame and then scales to 0.9. Either way the callback goes to TreeScale.
        /// </summary>
        private IEnumerator ScaleTreeCoroutine(bool editMode, Action callback)
        {
            if (editMode)
            {
                _view.TreeScale(1, callback);
                yield break;
            }
            yield return new WaitForEndOfFrame();
            _view.TreeScale(0.9f, callback);
        }

        public void OpenGift()
        {
            _view.GiftScript.Open();
        }
    }
}
