/*
 * View for the explosion factory. It holds the prefab and the item types that have destroy
 * animations, and it builds clip names by joining type, AnimationPrefix and colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionsFactoryView : MonoBehaviour
{
    public List<ItemType> ItemTypes;
    public GameObject ExplosionPrefab;
    public string AnimationPrefix = "_destroy_";
    
    public string GetAnimationName(ItemType type, ItemColor color)
    {
        if (ItemTypes.Contains(type))
            return type + AnimationPrefix + color;
        return string.Empty;
    }
}
