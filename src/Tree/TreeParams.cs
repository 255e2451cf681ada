/*
 * Declares a BaseSceneParams subclass that adds no members of its own.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace Tree
{
    public class TreeParams : BaseSceneParams
    {
    }
}
