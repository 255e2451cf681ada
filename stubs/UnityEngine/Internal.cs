// Stand-in for the UnityEngine.Internal namespace: the documentation attributes Unity's own API carries.
using System;

namespace UnityEngine.Internal
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public class ExcludeFromDocsAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class DefaultValueAttribute : Attribute
    {
        readonly object m_value;
        public DefaultValueAttribute(string value) { m_value = value; }
        public object Value { get { return m_value; } }
    }
}
