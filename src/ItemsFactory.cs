/*
 * Pools item objects by ItemType. A request takes the last pooled item of that type, or loads and
 * instantiates a prefab from Resources when the pool is empty. It then activates the item, removes
 * it from the pool and initializes it under the view's items parent. ReleaseItem deactivates an
 * item and puts it back in its type's list. Initialize and Dispose add and remove the
 * ReleaseItemHandler subscription.
 */
using System.Collections.Generic;
using Zenject;

public class ItemsFactory : IItemsFactory, IInitializable, System.IDisposable
{
    private readonly IInstantiator _instantiator;
    private readonly ItemsFactoryView _view;
    private Dictionary<ItemType, List<BaseItem>> _pool = new Dictionary<ItemType, List<BaseItem>>();
    public ItemsFactory(ItemsFactoryView view, IInstantiator instantiator)
    {
        _instantiator = instantiator;
        _view = view;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.ReleaseItemHandler>();
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.ReleaseItemHandler>();
    }
    public bool AppearNewItems { get; set; }
    public BaseItem GetItem(ItemType itemType, BaseItemData data, ItemCoords coords, ItemInitializationType initializationType)
    {
        var newItem = GetItem(itemType);
        
        newItem.Initialize(coords, data, _view.ItemsParent, initializationType);
        // Each item takes the factory's AppearNewItems value as it stands at the moment of the
        // request.
        newItem.IsAppeared = AppearNewItems;
        return newItem;
    }

    public BaseItem GetItemAndSetPosition(ItemType itemType, BaseItemData data, ItemCoords coords, UnityEngine.Vector3 position)
    {
        var newItem = GetItem(itemType);
        
        newItem.InitializeWithPosition(coords, data, _view.ItemsParent, position);
        newItem.IsAppeared = AppearNewItems;
        return newItem;
    }

    private BaseItem GetItem(ItemType itemType)
    {
        if (!_pool.ContainsKey(itemType))
        {
            _pool.Add(itemType, new List<BaseItem>());
        }

        // An empty list gets exactly one new item, which is taken straight away, so a list only
        // grows through released items.
        if (_pool[itemType].Count == 0)
        {
            CreateItem(itemType);
        }

        var items = _pool[itemType];
        var index = items.Count - 1;
        var item = items[index];
        
        item.Activate();
        items.Remove(item);
        
        return item;
    }

    public void ReleaseItem(BaseItem item)
    {
        item.Deactivate();
        // The pool's list for this type is only created in GetItem, so this indexer throws if no
        // item of this type was ever requested.
        _pool[item.ItemType].Add(item);
    }

    private void CreateItem(ItemType itemType)
    {
        // For example, ItemType.Tile loads the resource at Items/TilePrefab.
        var path = "Items/" + itemType + "Prefab";
        var prefab = UnityEngine.Resources.Load(path, typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        var newGameObj = _instantiator.InstantiatePrefab(prefab);
        var newItem = newGameObj.GetComponent<BaseItem>();
        _pool[itemType].Add(newItem);
    }
}
