/*
 * Places, saves and restores decorations on the tree. Toys are prefab instances created through
 * the injector, while garlands and tinsels are existing view objects that are only shown or
 * hidden, and a tinsel also takes the sprite of its chosen kind. GetDecorations turns scene state
 * into save records and LoadTree replays them through the same spawn and switch methods, so both
 * must map kinds to objects the same way. Showing a garland, or showing or hiding a tinsel, is
 * reported to the view's depth-order script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using TreeData;
using UnityEngine;
using Zenject;

namespace Tree
{
    public class TreeDecorationsController
    {
        private readonly IInstantiator _instantiator;
        private readonly ITree17DataController _dataController;        
        private readonly TreeView _view;
        private readonly TreeDecorDataView _dataView;

        public TreeDecorationsController(IInstantiator instantiator, ITree17DataController dataController, TreeView view, TreeDecorDataView dataView)
        {
            _instantiator = instantiator;
            _dataController = dataController;
            _view = view;
            _dataView = dataView;
        }

        /// <summary>
        /// Creating the toy through the injector gives it its dependencies. The prefab must carry a
        /// TreeDraggableToy component, which receives the kind, the position and the pick flag.
        /// </summary>
        public void SpawnToy(TreeDecorKind kind, Vector2 position, bool pick)
        {
            var toy = _instantiator.InstantiatePrefab(_view.ToyPrefab);
            var draggable = toy.GetComponent<TreeDraggableToy>();
            draggable.Init(kind, position, pick);
        }

        public void GarlandPicked(TreeDecorKind kind, bool remove)
        {
            SwitchGarland(kind, remove ? SinglePickMode.Remove : SinglePickMode.Set);
        }

        public void TinselPicked(TreeDecorKind kind, bool remove)
        {
            SwitchTinsel(kind, remove ? SinglePickMode.Remove : SinglePickMode.Set);
        }

        #region SAVE / LOAD TREE ========================================================================================

        /// <summary>
        /// Adds to whatever is already on the tree. Call ClearTree first, or toys are duplicated
        /// and garlands that are already on log an exception when set again.
        /// </summary>
        public void LoadTree()
        {
            var decorationList = _dataController.LoadTreeDecorations();

            foreach (var decoration in decorationList)
            {
                var decorType = TreeUtils.TypeOf(decoration.Kind);

                switch (decorType)
                {
                    case TreeDecorType.Toy:
                        SpawnToy(decoration.Kind, decoration.Coords, pick: false);
                        break;
                    case TreeDecorType.Top:
                        break;
                    case TreeDecorType.Garland:
                        GarlandPicked(decoration.Kind, false);
                        break;
                    case TreeDecorType.Tinsel:
                        TinselPicked(decoration.Kind, false);
                        break;
                }
            }
        }

        public void SaveTree()
        {
            _dataController.SetTreeDecoration(GetDecorations());
        }

        /// <summary>
        /// Toys are saved with their transform position and garlands and tinsels with zero
        /// coordinates; only garlands and tinsels that are shown are saved.
        /// </summary>
        public List<Tree17TreeItemData> GetDecorations()
        {
            var toyList = new List<Tree17TreeItemData>();
            var objList = Finder.FindAll<TreeDraggableToy>();

            foreach (var obj in objList)
                toyList.Add(new Tree17TreeItemData(obj.Kind, obj.transform.position));

            var garlands = _view.Garlands;

            for (var i = 0; i < garlands.Count; i++)
            {
                var garland = garlands[i];
                // The kind is garland_01 plus the list index, so Garlands[2] saves as garland_01 +
                // 2; the Garlands order must match the enum order, which SwitchGarland also
                // assumes.
                if (garland.activeSelf)
                    toyList.Add(new Tree17TreeItemData(TreeDecorKind.garland_01 + i, Vector2.zero));
            }

            var tinsels = _view.Tinsels;

            for (var i = 0; i < tinsels.Count; i++)
            {
                var tinselGui = tinsels[i];

                // The kind is parsed from the sprite name, so sprite names must equal
                // TreeDecorKind names; SwitchTinsel sets the sprite from the kind's IconSprite.
                if (tinselGui.GameObject.activeSelf)
                    toyList.Add(new Tree17TreeItemData(EnumUtils.Parse<TreeDecorKind>(tinselGui.Sprite.CurrentSprite.name, true), Vector2.zero));
            }

            return toyList;
        }

        /// <summary>
        /// Hides garlands and tinsels directly rather than through the switch methods, then empties
        /// all depth-order lists at once.
        /// </summary>
        public void ClearTree()
        {
            var allToys = Finder.FindAll<TreeDraggableToy>();

            foreach (var toyObj in allToys)
                GameObject.Destroy(toyObj.gameObject);

            var garlands = _view.Garlands;

            foreach (var garland in garlands)
                garland.SetActive(false);

            var tinsels = _view.Tinsels;

            foreach (var tinsel in tinsels)
                tinsel.GameObject.SetActive(false);

            _view.DepthOrderScript.Clear();
        }

        private void SwitchGarland(TreeDecorKind kind, SinglePickMode mode)
        {
            // Reverses the mapping in GetDecorations, so garland_01 + 3 selects Garlands[3]; a
            // kind below garland_01 gives a negative index and the lookup throws.
            var index = kind - TreeDecorKind.garland_01;
            var obj = _view.Garlands[index];
            var was = obj.activeSelf;
            var active = !was;

            switch (mode)
            {
                case SinglePickMode.Set: active = true;
                    break;
                case SinglePickMode.Remove: active = false;
                    break;
            }

            // Asking for the state the garland already has is logged as an exception, not thrown,
            // and the object is set anyway.
            if (was == active)
                Debug.LogException(new Exception((!active ? "Removing" : "Activating") + " already " + (!active ? "in" : string.Empty) + "active garland: " + kind));

            obj.SetActive(active);

            // Only activation reaches depth order, so a garland that is turned off keeps its entry
            // until ClearTree.
            if (active)
                _view.DepthOrderScript.Change(kind, obj.transform, obj.activeSelf);
        }

        private void SwitchTinsel(TreeDecorKind kind, SinglePickMode mode)
        {
            // One tinsel object per TinselGroup shows whichever kind of that group was chosen.
            // FirstOrDefault yields null when no tinsel has the group, and the next line then
            // throws.
            var toyData = _dataView.GetData(kind);
            var tinselGui = _view.Tinsels.FirstOrDefault(t => t.Group == toyData.TinselGroup);
            var obj = tinselGui.GameObject;
            var sameSprite = tinselGui.Sprite.CurrentSprite.name == toyData.IconSprite;

            // Even a Remove for another kind of the same group swaps the sprite before hiding the
            // object.
            if (!sameSprite)
                tinselGui.Sprite.SetSprite(toyData.IconSprite);

            var active = obj.activeSelf;
            // By default this toggles: picking another kind of the group switches to it and shows
            // it, while picking the kind already shown flips its visibility.
            var activate = !sameSprite || !tinselGui.GameObject.activeSelf;

            switch (mode)
            {
                case SinglePickMode.Set: activate = true;
                    break;
                case SinglePickMode.Remove: activate = false;
                    break;
            }

            if (sameSprite && (active == activate))
                Debug.LogException(new Exception((!activate ? "Removing" : "Activating") + " already " + (!activate ? "in" : string.Empty) + "active tinsel: " + kind));

            obj.SetActive(activate);

            if (activate)
            {
                // The tinsel is added only when it was hidden, so a sprite swap on a visible
                // tinsel keeps its place in the depth order.
                if (!active)
                    _view.DepthOrderScript.Add(kind, obj.transform);
            }
            else
                _view.DepthOrderScript.Remove(kind, obj.transform);
        }

        #endregion
    }
}
