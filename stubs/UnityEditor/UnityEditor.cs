// Stand-in for the UnityEditor namespace: the game's editor scripts only import it; a few plain no-op editor types are declared so the namespace exists.
using System;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class MenuItem : Attribute
    {
        public string menuItem;
        public bool validate;
        public int priority;
        public MenuItem(string itemName) { menuItem = itemName; }
        public MenuItem(string itemName, bool isValidateFunction) { menuItem = itemName; validate = isValidateFunction; }
        public MenuItem(string itemName, bool isValidateFunction, int priority) { menuItem = itemName; validate = isValidateFunction; this.priority = priority; }
    }

    public static class AssetDatabase
    {
        public static void Refresh() { }
    }

    public static class EditorApplication
    {
        public static bool isPlaying { get { return true; } }
    }
}
