using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// The first component on the object that implements T, or null when none does.
    /// </summary>
    public static T GetInterface<T>(this GameObject gameObject) where T : class
    {
        return gameObject.GetComponents<Component>().OfType<T>().FirstOrDefault();
    }
}
