using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// A pool of Prefab copies kept inactive under this object. GetInstance reuses a released copy
/// or creates a new one, so prewarming with CreateInstance only saves time.
/// </summary>
public class BaseFactory<T> : MonoBehaviour where T : Component
{
    public T Prefab;

    [Inject] private IInstantiator _instantiator;

    private readonly Stack<T> _free = new Stack<T>();

    /// <summary>
    /// Adds one inactive copy to the pool.
    /// </summary>
    public T CreateInstance()
    {
        // Made through the scene's container, so the copies get their [Inject] fields.
        T instance = _instantiator.InstantiatePrefab(Prefab.gameObject).GetComponent<T>();
        instance.transform.SetParent(transform);
        instance.gameObject.SetActive(false);
        _free.Push(instance);
        return instance;
    }

    public T GetInstance()
    {
        if (_free.Count == 0)
        {
            CreateInstance();
        }

        T instance = _free.Pop();
        instance.gameObject.SetActive(true);
        return instance;
    }

    /// <summary>
    /// Deactivates the copy and moves it back under this object for reuse.
    /// </summary>
    public void ReleaseInstance(T instance)
    {
        instance.gameObject.SetActive(false);
        instance.transform.parent = transform;
        _free.Push(instance);
    }
}
