// Stand-in for Unity's Object.Instantiate: clones a whole hierarchy (objects, components, serialized field values, references inside the clone remapped to their clones) or an asset, then sends Awake/OnEnable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Plain values nested deeper than this become null in the clone; Unity's serializer uses a
        /// depth limit of 10 instead.
        /// </summary>
        const int MaxDepth = 8;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component comp) source = comp.gameObject;
            if (ReferenceEquals(source, null)) return CloneAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            List<MonoBehaviour> outer = Engine.BeginCollect();
            int savedAssetDepth = Engine.s_assetDepth;
            Engine.s_assetDepth = 0;      // clones are live scene objects
            Engine.s_cloning++;
            GameObject root;
            try
            {
                root = CloneObject(source, null, map, pairs);
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
                root.m_name = source.name + "(Clone)";
                Transform t = root.transform, st = source.transform;
                if (position.HasValue)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else
                {
                    if (parent == null || worldStays)
                    {
                        t.position = st.position;
                        t.rotation = st.rotation;
                        t.localScale = st.lossyScale;
                    }
                    if (parent != null) t.SetParent(parent, worldStays);
                }
            }
            finally
            {
                Engine.s_cloning--;
                Engine.s_assetDepth = savedAssetDepth;
                Engine.EndCollect(outer);
            }
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneObject(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null)
            {
                go.transform.m_parent = parent.transform;
                parent.transform.m_children.Add(go.transform);
            }
            foreach (Component c in src.m_components.ToArray())
            {
                if (c is Transform || c.m_destroyed) continue;
                Component copy;
                try { copy = (Component)Serialization.New(c.GetType()); }
                catch (Exception e) { Debug.LogException(e); continue; }
                Engine.AttachComponent(go, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.m_children.ToArray())
                CloneObject(child.gameObject, go, map, pairs);
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Serialization.New(original.GetType());
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, map, 0);
            copy.m_name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>Copies the serialized fields (for the engine's own UnityEngine types: all their fields).</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            if (src is Behaviour sb && dst is Behaviour db) db.m_enabled = sb.m_enabled;
            for (Type t = src.GetType(); !Serialization.IsEngineBase(t); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal)
                                  && t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Serialization.Declared))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (engineType ? f.IsStatic : !Serialization.IsSerialized(f)) continue;
                    object value;
                    if (CopyValue(f.GetValue(src), map, depth, out value)) f.SetValue(dst, value);
                }
            }
        }

        /// <summary>A copy of a serialized value; false when the value is of a kind Unity does not serialize.</summary>
        static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            if (depth > MaxDepth) { result = null; return true; }
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object e = array.GetValue(i), ec;
                    copy.SetValue(CopyValue(e, map, depth + 1, out ec) ? ec : e, i);
                }
                result = copy;
                return true;
            }
            if (Serialization.IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object ec;
                    copy.Add(CopyValue(e, map, depth + 1, out ec) ? ec : e);
                }
                result = copy;
                return true;
            }
            if (Serialization.IsPlain(t))
            {
                object copy = Serialization.New(t);
                CopyFields(v, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return t.IsValueType;   // other structs by value; other classes are not serialized
        }
    }
}
