/*
 * Pools explosion effects for items. CreateExplosion gets an animation name from the item's type
 * and colour. It takes an explosion from the pool, or instantiates the view's prefab under the
 * view, then places it at the item, activates it and plays the animation. Each ItemExplosion later
 * hands itself back through ReleaseExplosion, which deactivates it and returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;
using Zenject;

public class ExplosionsFactory: IExplosionsFactory
{
    #region Variables

    private readonly ExplosionsFactoryView _view;
    private readonly IInstantiator _instantiator;
    
    private List<ItemExplosion> _pool = new List<ItemExplosion>();
    
    #endregion
    
    #region Constructor

    public ExplosionsFactory(ExplosionsFactoryView view, IInstantiator instantiator)
    {
        _view = view;
        _instantiator = instantiator;
    }

    #endregion

    public void CreateExplosion(BaseItem item)
    {
        var colorized = item.GetColorableProperty();
        // Items without a colorable property get no explosion, because the animation name needs a
        // colour.
        if(colorized == null)
            return;
        
        var animation = _view.GetAnimationName(item.ItemType, colorized.Color);
        
        var explosion = GetExplosion();
        explosion.transform.position = item.transform.position.AddZ(-10);
        explosion.gameObject.SetActive(true);
        explosion.Animate(animation);
    }

    public void ReleaseExplosion(ItemExplosion explosion)
    {
        explosion.gameObject.SetActive(false);
        _pool.Add(explosion);
    }
    
    #region Private

    private ItemExplosion GetExplosion()
    {
        if (_pool.Count > 0)
        {
            // Taking the last element means RemoveAt does not shift the rest of the list.
            var objectFromPool = _pool[_pool.Count - 1];
            _pool.RemoveAt(_pool.Count - 1);
            return objectFromPool;
        }
        return CreateExplosion();
    }

    private ItemExplosion CreateExplosion()
    {
        // Zenject's instantiator is used so the new explosion receives its injected factory field.
        var explosionObject = _instantiator.InstantiatePrefab(_view.ExplosionPrefab);
        explosionObject.transform.parent = _view.transform;
        var explosion = explosionObject.GetComponent<ItemExplosion>();
        explosion.Initialize();
        return explosion;
    }
    
    #endregion
}
