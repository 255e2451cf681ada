// Stand-in for the data Unity's scenes and prefabs put into serialized fields: a component added by a scene builder or a prefab gets "blanks" for its null serialized fields (a child object per GameObject/Component field, a blank asset, an empty array or list, a new [Serializable] instance, "" for strings); a [HideInInspector] component field gets the object's own component of that type.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>How many levels of blank child objects a scene builder's component gets (children's blanks included).</summary>
        public static int BlankDepth = 2;

        /// <summary>Fills the null serialized fields of a component or ScriptableObject with blanks, as a scene would.</summary>
        public static void FillBlanks(Object target)
        {
            s_blankMode++;
            try { Blanks.Fill(target); }
            finally { s_blankMode--; }
        }
    }

    internal static class Blanks
    {
        const int MaxPlainDepth = 4;

        internal static void Fill(Object target)
        {
            Component c = target as Component;
            GameObject owner = c == null ? null : c.gameObject;
            FillFields(target, owner, owner == null ? 0 : owner.m_blankDepth, 0);
        }

        static void FillFields(object target, GameObject owner, int depth, int plainDepth)
        {
            foreach (FieldInfo f in Serialization.SerializedFields(target.GetType()))
            {
                try
                {
                    object v = f.GetValue(target);
                    if (v == null && owner != null && typeof(Component).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(HideInInspector), false))
                    {
                        // No one can link a field the inspector hides: the scene holds what the script set on its own object.
                        Component own = owner.GetComponent(f.FieldType);
                        if (own != null) f.SetValue(target, own);
                    }
                    else if (v == null)
                    {
                        object blank = Make(f.FieldType, f.Name, owner, depth, plainDepth);
                        if (blank != null) f.SetValue(target, blank);
                    }
                    else if (plainDepth < MaxPlainDepth && Serialization.IsPlain(v.GetType()))
                    {
                        FillFields(v, owner, depth, plainDepth + 1);
                        if (v.GetType().IsValueType) f.SetValue(target, v);
                    }
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static object Make(Type t, string name, GameObject owner, int depth, int plainDepth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Serialization.IsList(t)) return Activator.CreateInstance(t);
            if (t == typeof(GameObject))
                return owner == null || depth >= Engine.BlankDepth ? null : NewChild(owner, name, depth + 1);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (owner == null || depth >= Engine.BlankDepth || t.IsAbstract
                    || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
                GameObject child = NewChild(owner, name, depth + 1);
                return t == typeof(Transform) ? child.transform : child.AddComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t == typeof(Object) || t == typeof(ScriptableObject)) return null;
                Object asset;
                if (typeof(ScriptableObject).IsAssignableFrom(t))
                {
                    asset = ScriptableObject.CreateInstance(t);
                    if (plainDepth < MaxPlainDepth) FillFields(asset, null, depth, plainDepth + 1);
                }
                else asset = (Object)Serialization.New(t);
                asset.name = name;
                return asset;
            }
            if (plainDepth < MaxPlainDepth && Serialization.IsPlain(t))
            {
                object instance = Serialization.New(t);
                FillFields(instance, owner, depth, plainDepth + 1);
                return instance;
            }
            return null;
        }

        static GameObject NewChild(GameObject owner, string name, int depth)
        {
            if (owner.m_asset) Engine.s_assetDepth++;
            try
            {
                var child = new GameObject(name);
                child.m_blankDepth = depth;
                child.transform.SetParent(owner.transform, false);
                return child;
            }
            finally { if (owner.m_asset) Engine.s_assetDepth--; }
        }
    }
}
