// Stand-in for tk2d's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite): they keep the sprite name/id, collection, colour, scale and size that were set, and report bounds; nothing is drawn.
using System;
using UnityEngine;

namespace tk2dRuntime
{
    /// <summary>Stand-in for tk2d's interface of objects rebuilt when a sprite collection changes.</summary>
    public interface ISpriteCollectionForceBuild
    {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour, IRendererBounds, tk2dRuntime.ISpriteCollectionForceBuild
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    // Object-typed so that scene blanks leave it empty (a sprite without one uses the default collection).
    [SerializeField] UnityEngine.Object collection;
    [SerializeField] protected int _spriteId;
    [SerializeField] string _spriteName = "";
    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Vector3 _scale = Vector3.one;

    public tk2dSpriteCollectionData Collection
    {
        get
        {
            var c = collection as tk2dSpriteCollectionData;
            return c ? c : tk2dSpriteCollectionData.Default;
        }
        set { collection = value; Build(); }
    }

    /// <summary>Stub-only: the name of the sprite shown (for dumps and tests).</summary>
    public string SpriteName { get { return _spriteName; } }

    public int spriteId
    {
        get { return _spriteId; }
        set
        {
            _spriteId = value;
            tk2dSpriteCollectionData c = Collection;
            _spriteName = c.IsValidSpriteId(value) ? c.spriteDefinitions[value].name : "";
            Build();
        }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            tk2dSpriteCollectionData c = Collection;
            if (!c.IsValidSpriteId(_spriteId) || c.spriteDefinitions[_spriteId].name != _spriteName)
            {
                if (string.IsNullOrEmpty(_spriteName) && c.IsValidSpriteId(_spriteId)) return c.spriteDefinitions[_spriteId];
                _spriteId = c.EnsureSprite(_spriteName);
            }
            return c.spriteDefinitions[_spriteId];
        }
    }

    /// <summary>
    /// These setters only store the value here, while tk2d's setters also update the sprite's mesh
    /// (its colours, or its geometry for scale).
    /// </summary>
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    public bool FlipX
    {
        get { return _scale.x < 0f; }
        set { _scale.x = value ? -Math.Abs(_scale.x) : Math.Abs(_scale.x); }
    }
    public bool FlipY
    {
        get { return _scale.y < 0f; }
        set { _scale.y = value ? -Math.Abs(_scale.y) : Math.Abs(_scale.y); }
    }

    public int SortingOrder
    {
        get { Renderer r = GetComponent<Renderer>(); return r == null ? 0 : r.sortingOrder; }
        set { Renderer r = GetComponent<Renderer>(); if (r != null) r.sortingOrder = value; }
    }

    public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }

    /// <summary>Shows the named sprite (a name the collection does not know yet is added to it).</summary>
    public bool SetSprite(string spriteName)
    {
        // Unlike tk2d, which logs an error and returns false when the collection has no sprite of
        // that name, this stub adds the name to the collection through EnsureSprite and always
        // returns true.
        _spriteName = spriteName ?? "";
        _spriteId = Collection.EnsureSprite(_spriteName);
        Build();
        return true;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        collection = newCollection;
        spriteId = newSpriteId;
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        return SetSprite(spriteName);
    }

    public int GetSpriteIdByName(string name) { return Collection.GetSpriteIdByName(name); }

    /// <summary>The local-space box of the current sprite, scaled.</summary>
    public virtual Bounds GetBounds() { return Scaled(CurrentSprite.GetBounds()); }
    public virtual Bounds GetUntrimmedBounds() { return Scaled(CurrentSprite.GetUntrimmedBounds()); }

    protected Bounds Scaled(Bounds b)
    {
        Vector3 c = b.center, s = b.size;
        return new Bounds(new Vector3(c.x * _scale.x, c.y * _scale.y, c.z * _scale.z),
                          new Vector3(Math.Abs(s.x * _scale.x), Math.Abs(s.y * _scale.y), Math.Abs(s.z * _scale.z)));
    }

    public bool TryGetLocalBounds(out Bounds bounds) { bounds = GetBounds(); return true; }

    public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection) { return Collection == spriteCollection; }
    public void ForceBuild() { Build(); }

    /// <summary>Gives the renderer the collection's material, as tk2d's mesh build does.</summary>
    public virtual void Build()
    {
        // This stub only assigns the collection's shared material, while tk2d's Build also
        // rebuilds the sprite's mesh geometry, UVs and colours.
        Renderer r = GetComponent<Renderer>();
        if (r == null) return;
        Material m = Collection.material;
        if (r.sharedMaterial == null || r.sharedMaterial != m) r.sharedMaterial = m;
    }

    void Awake() { if (Collection.IsValidSpriteId(_spriteId) || !string.IsNullOrEmpty(_spriteName)) Build(); }
}

public class tk2dSprite : tk2dBaseSprite
{
    /// <summary>Makes a sprite object showing a region of a texture, with a new one-sprite collection on its own object.</summary>
    public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        var collectionObject = new GameObject("SpriteFromTexture collection");
        var data = collectionObject.AddComponent<tk2dSpriteCollectionData>();
        data.spriteCollectionName = "SpriteFromTexture";
        data.material = new Material((Shader)null) { name = "SpriteFromTexture material", mainTexture = texture };
        string name = texture == null || string.IsNullOrEmpty(texture.name) ? "Unnamed" : texture.name;
        int id = data.EnsureSprite(name);
        float ppm = size == null || size.pixelsPerMeter <= 0f ? 1f : size.pixelsPerMeter;
        Vector3 boxSize = new Vector3(region.width / ppm, region.height / ppm, 0f);
        Vector3 center = new Vector3((region.width * 0.5f - anchor.x) / ppm, (region.height * 0.5f - anchor.y) / ppm, 0f);
        data.spriteDefinitions[id].boundsData = new[] { center, boxSize };
        data.spriteDefinitions[id].untrimmedBoundsData = new[] { center, boxSize };

        var go = new GameObject("SpriteFromTexture");
        go.AddComponent<tk2dSprite>().SetSprite(data, id);
        return go;
    }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 _dimensions = new Vector2(50f, 50f);
    [SerializeField] Anchor _anchor = Anchor.LowerLeft;
    [SerializeField] bool _borderOnly;
    public float borderLeft, borderRight, borderTop, borderBottom;

    /// <summary>The size in pixels (one game unit per pixel here).</summary>
    public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }
    public Anchor anchor { get { return _anchor; } set { _anchor = value; } }
    public bool BorderOnly { get { return _borderOnly; } set { _borderOnly = value; } }

    public void SetBorder(float left, float bottom, float right, float top)
    {
        borderLeft = left; borderBottom = bottom; borderRight = right; borderTop = top;
    }

    public override Bounds GetBounds()
    {
        int a = (int)_anchor;
        float w = _dimensions.x, h = _dimensions.y;
        float cx = (a % 3 == 0) ? w * 0.5f : (a % 3 == 1) ? 0f : -w * 0.5f;
        float cy = (a / 3 == 0) ? h * 0.5f : (a / 3 == 1) ? 0f : -h * 0.5f;
        return Scaled(new Bounds(new Vector3(cx, cy, 0f), new Vector3(w, h, 0f)));
    }

    public override Bounds GetUntrimmedBounds() { return GetBounds(); }
}
