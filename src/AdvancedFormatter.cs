/*
 * Lines up a row of tk2d sprites and text-mesh controllers so that the row is centred on Center,
 * with neighbours spaced offset apart. Format merges the two transform lists, drops nulls and
 * sorts by position. It then maps each transform to its sprite or TextMeshController, measures
 * each item's extent, and walks the sorted list placing each item's centre. FormatText subscribes
 * Format to every text controller's OnTextChanged so that a text change reflows the row; it reads
 * _tmcs, which Format fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdvancedFormatter : TextWithSpriteFormatter_Centered
{
    /// <summary>
    /// Both lists feed the same row, and Prepare merges them, so a transform listed in both makes
    /// Fill's dictionary Add throw.
    /// </summary>
    [HideInInspector]
    public List<Transform> TextsAndSprites;
    [SerializeField]
    private List<Transform> _textsAndSprites;
    /// <summary>
    /// Gap in world units left between neighbouring items.
    /// </summary>
    public float offset = 2f;

    private Dictionary<Transform, tk2dSprite> _sprites;
    private Dictionary<Transform, TextMeshController> _tmcs;
    /// <summary>
    /// Sum of item extents without the gaps; CalculateBoundsAndLength resets and rebuilds it on
    /// every Format.
    /// </summary>
    private float _length;
    /// <summary>
    /// When set, sprite extents are multiplied by the sprite's scale.
    /// </summary>
    public bool spriteScaleUsed;

    public override void FormatText(bool riseWarning = true)
    {
        base.FormatText(false);
        foreach (var item in _tmcs)
        {
            // Removing before adding keeps exactly one subscription per controller, however often
            // FormatText runs.
            item.Value.OnTextChanged -= Format;
            item.Value.OnTextChanged += Format;
        }
    }

    protected override void Format()
    {
        bool align = true;
        bool horizontal = true;

        var usedObjects = Prepare(TextsAndSprites, _textsAndSprites, horizontal);
        _sprites = Fill<tk2dSprite>(usedObjects);
        _tmcs = Fill<TextMeshController>(usedObjects);
        var bounds = CalculateBoundsAndLength(usedObjects, horizontal);

        if (align)
        {
            // Start of the row: half the total length before Center, where total is the sum of
            // bounds plus the offsets between them.
            Vector3 leftPoint = Center.position - (horizontal ? Vector3.right : Vector3.up) * (_length + offset * (usedObjects.Count - 1)) / 2f;

            float shift = 0f;
            Vector3 pos;
            TextAnchor anchor = TextAnchor.MiddleCenter;
            Vector3 shiftFromAnchor = Vector3.zero;
            foreach (var item in usedObjects)
            {
                if (_sprites.ContainsKey(item))
                {
                    anchor = TextAnchor.MiddleCenter;
                    shiftFromAnchor = Vector3.zero;
                }
                else if (_tmcs.ContainsKey(item))
                {
                    anchor = _tmcs[item].TextMesh.anchor;
                }

                shiftFromAnchor = CalculateShiftFromAnchor(anchor, bounds[item], horizontal);
                pos = item.position;
                // Each centre sits half its own extent past the running shift, and the shift then
                // moves past the other half plus offset. Widths 4, 2 and 6 with offset 2 give a
                // total of 16 and leftPoint at Center minus 8, so the centres land at -6, -1 and 5
                // from Center and the row ends at +8.
                shift += bounds[item] / 2f;
                item.position = new Vector3(horizontal ? leftPoint.x + shift : pos.x, horizontal ? pos.y : leftPoint.y + shift, pos.z) - shiftFromAnchor;
                shift += bounds[item] / 2f + offset;
            }
        }
    }

    private List<Transform> Prepare(List<Transform> objects1, List<Transform> objects2, bool horizontal)
    {
        List<Transform> list = new List<Transform>(objects1);
        list.AddRange(objects2);
        list.RemoveAll(o => o == null);
        // OrderBy is stable, so items sharing a coordinate keep their list order.
        list = SortByCoords(list, horizontal);
        return list;
    }

    private List<Transform> SortByCoords(List<Transform> list, bool horizontal)
    {
        return list.OrderBy(o => horizontal ? o.position.x : o.position.y).ToList();
    }

    private Dictionary<Transform, T> Fill<T>(List<Transform> objects) where T : Component
    {
        Dictionary<Transform, T> dictionary = new Dictionary<Transform, T>();
        T component;
        foreach (var item in objects)
        {
            // GetComponent looks only at the transform's own GameObject; items without T are left
            // out of the map.
            component = item.GetComponent<T>();

            if (component != null)
                dictionary.Add(item, component);
        }
        return dictionary;
    }

    private Dictionary<Transform, float> CalculateBoundsAndLength(List<Transform> objects, bool horizontal)
    {
        _length = 0f;
        
        float bound = 0f;
        Dictionary<Transform, float> boundDictionary = new Dictionary<Transform, float>();
        foreach (var item in objects)
        {
            // A transform carrying both components is measured as a sprite.
            if (_sprites.ContainsKey(item))
            {
                bound = Bound(_sprites[item], horizontal);
            }
            else if (_tmcs.ContainsKey(item))
            {
                bound = Bound(_tmcs[item], horizontal);
            }
            else
            {
                // Builds a dotted path from the root, such as Root.Panel.Item, so the log shows
                // where the object sits.
                string hierarchy = item.name;
                Transform parent = item.parent;
                while (parent != null)
                {
                    hierarchy = parent.name + "." + hierarchy;
                    parent = parent.parent;
                }
                Debug.LogException(new Exception("AdvancedFormatter: \"" + item.name + "\" is a transform without a tk2dSprite or TMC.\nHierarchy: " + hierarchy));
            }
            _length += bound;
            boundDictionary.Add(item, bound);
        }
        return boundDictionary;
    }

    private float Bound(tk2dSprite sprite, bool horizontal)
    {
        // A missing or destroyed sprite measures zero.
        if (sprite == null)
            return 0f;
        // checking sprite.GetUntrimmedBounds() is better but considers time spent by the first call
        // Pivots are ignored and are assumed as normal
        Vector3 bounds = sprite.GetBounds().size;
        return horizontal ? bounds.x * (spriteScaleUsed ? sprite.scale.x : 1f) : bounds.y * (spriteScaleUsed ? sprite.scale.x : 1f);
    }

    private float Bound(TextMeshController tmc, bool horizontal)
    {
        // Text height is not measured, so in vertical mode a text item counts as zero length.
        if (horizontal)
            return tmc.GetWidth();
        Debug.LogException(new Exception("AdvancedFormatter: TMC height is not implemented"));
        return 0f;
    }

    private Vector2 CalculateShiftFromAnchor(TextAnchor anchor, float bound, bool horizontal)
    {
        return Vector2.zero;
    }
}
