// Stand-in for tk2d's sprite collections: tk2dSpriteCollectionData (named sprite definitions), tk2dSpriteDefinition, tk2dSpriteCollectionSize. A collection that is asked for an unknown sprite name adds it, so any name the game sets is kept.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    /// <summary>Stub-only: the size a new definition gets (in the game's units, one per pixel).</summary>
    public static Vector2 DefaultSize = new Vector2(70f, 70f);

    public string name = "";
    public Vector3[] boundsData = { Vector3.zero, new Vector3(DefaultSize.x, DefaultSize.y, 0f) };
    public Vector3[] untrimmedBoundsData = { Vector3.zero, new Vector3(DefaultSize.x, DefaultSize.y, 0f) };
    public Vector2 texelSize = Vector2.one;
    [NonSerialized] public Material material;

    public bool Valid { get { return !string.IsNullOrEmpty(name); } }

    public Bounds GetBounds() { return new Bounds(boundsData[0], boundsData[1]); }
    public Bounds GetUntrimmedBounds() { return new Bounds(untrimmedBoundsData[0], untrimmedBoundsData[1]); }

    /// <summary>Stub-only: sets the trimmed and untrimmed size (centered on the origin).</summary>
    public void SetSize(Vector2 size)
    {
        boundsData = new[] { Vector3.zero, new Vector3(size.x, size.y, 0f) };
        untrimmedBoundsData = new[] { Vector3.zero, new Vector3(size.x, size.y, 0f) };
    }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    static tk2dSpriteCollectionData s_default;

    public string spriteCollectionName = "";
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    [NonSerialized] Material m_material;
    Dictionary<string, int> m_byName;

    /// <summary>Stub-only: the collection that sprites without one use (an asset, not in any scene).</summary>
    public static tk2dSpriteCollectionData Default
    {
        get
        {
            if (!s_default)
            {
                Engine.s_assetDepth++;
                try { s_default = new GameObject("tk2d default collection").AddComponent<tk2dSpriteCollectionData>(); }
                finally { Engine.s_assetDepth--; }
                s_default.spriteCollectionName = "default";
            }
            return s_default;
        }
    }

    public tk2dSpriteCollectionData inst { get { return this; } }
    public int Count { get { return spriteDefinitions == null ? 0 : spriteDefinitions.Length; } }
    public Material material
    {
        get
        {
            if (m_material == null) m_material = new Material((Shader)null) { name = spriteCollectionName + " material" };
            return m_material;
        }
        set { m_material = value; }
    }

    public bool IsValidSpriteId(int id) { return id >= 0 && id < Count && spriteDefinitions[id] != null && spriteDefinitions[id].Valid; }

    public int GetSpriteIdByName(string name) { return GetSpriteIdByName(name, 0); }

    public int GetSpriteIdByName(string name, int defaultValue)
    {
        int id = Find(name);
        return id >= 0 ? id : defaultValue;
    }

    public tk2dSpriteDefinition GetSpriteDefinition(string name)
    {
        int id = Find(name);
        return id >= 0 ? spriteDefinitions[id] : null;
    }

    /// <summary>Stub-only: the id of the named sprite, adding a definition of the default size when it is new.</summary>
    public int EnsureSprite(string name)
    {
        if (name == null) name = "";
        int id = Find(name);
        if (id >= 0) return id;
        var def = new tk2dSpriteDefinition { name = name, material = material };
        var list = new List<tk2dSpriteDefinition>(spriteDefinitions ?? new tk2dSpriteDefinition[0]) { def };
        spriteDefinitions = list.ToArray();
        m_byName = null;
        return spriteDefinitions.Length - 1;
    }

    int Find(string name)
    {
        if (name == null || spriteDefinitions == null) return -1;
        if (m_byName == null || m_byName.Count > spriteDefinitions.Length)
        {
            m_byName = new Dictionary<string, int>();
            for (int i = 0; i < spriteDefinitions.Length; i++)
                if (spriteDefinitions[i] != null && spriteDefinitions[i].name != null && !m_byName.ContainsKey(spriteDefinitions[i].name))
                    m_byName[spriteDefinitions[i].name] = i;
        }
        int id;
        if (m_byName.TryGetValue(name, out id) && id < spriteDefinitions.Length && spriteDefinitions[id] != null && spriteDefinitions[id].name == name) return id;
        for (int i = 0; i < spriteDefinitions.Length; i++)
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) { m_byName[name] = i; return i; }
        return -1;
    }
}

/// <summary>How many game units a texture pixel takes (kept, not used for drawing).</summary>
public class tk2dSpriteCollectionSize
{
    public float pixelsPerMeter = 1f;

    public static tk2dSpriteCollectionSize Default() { return new tk2dSpriteCollectionSize(); }
    public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) { return new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter }; }
}
