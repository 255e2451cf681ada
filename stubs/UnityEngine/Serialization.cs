// Stand-in for Unity's serialization rules, shared by scene-data blanks and Instantiate: which fields are serialized (public or [SerializeField], not static/readonly/[NonSerialized]/delegates) and which plain classes are serialized by value ([Serializable], not from the .NET library).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are what Unity reads

namespace UnityEngine
{
    internal static class Serialization
    {
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The engine's own base classes, whose fields are engine state, not script data.</summary>
        internal static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        /// <summary>Serialized fields of a type and its bases (down to the engine base classes).</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (s_fields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (IsSerialized(f)) list.Add(f);
            result = list.ToArray();
            s_fields[type] = result;
            return result;
        }

        /// <summary>A [Serializable] class or struct of the game or a library stand-in, serialized by value.</summary>
        internal static bool IsPlain(Type t)
        {
            return !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !t.IsAbstract && !t.IsInterface
                && !t.IsGenericTypeDefinition && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>A new instance through its parameterless constructor (any access), else an uninitialised one.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try { return Activator.CreateInstance(t, true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
