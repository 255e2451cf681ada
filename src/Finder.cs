using UnityEngine;

/// <summary>
/// Looks up the objects of the loaded scenes by their component type.
/// </summary>
public static class Finder
{
    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    public static T[] FindAll<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }
}
