/*
 * Layers tree decorations by setting the Z of their transforms. It keeps one list per decoration
 * type; each Add, Remove or Change moves the transform to the end of its list or drops it, then
 * reassigns Z to every entry, tinsels first, then garlands, then toys.
 */
using UnityEngine;
using System.Collections.Generic;
using TreeData;

namespace Tree
{
  public class TreeDepthOrder : MonoBehaviour
  {
    private List<Transform>
      _toys = new List<Transform>(),
      _garlands = new List<Transform>(),
      _tinsels = new List<Transform>();

    /// <summary>
    /// Types other than Toy, Garland and Tinsel, such as Top, give null, so ChangeList edits
    /// nothing but still recomputes depth.
    /// </summary>
    private List<Transform> GetList(TreeDecorType type)
    {
      switch (type)
      {
        case TreeDecorType.Toy: return _toys;
        case TreeDecorType.Garland: return _garlands;
        case TreeDecorType.Tinsel: return _tinsels;
      }

      return null;
    }

    #region Public
    #region Add / Remove
    public void Add(TreeDecorKind kind, Transform tf)
    {
      Add(TreeUtils.TypeOf(kind), tf);
    }

    public void Remove(TreeDecorKind kind, Transform tf)
    {
      Remove(TreeUtils.TypeOf(kind), tf);
    }

    public void Change(TreeDecorKind kind, Transform tf, bool add)
    {
      ChangeList(TreeUtils.TypeOf(kind), tf, add);
    }
    #endregion

    public void Clear()
    {
      _toys.Clear();
      _garlands.Clear();
      _tinsels.Clear();
    }
    #endregion

    #region Private
    private void Add(TreeDecorType type, Transform tf)
    {
      ChangeList(type, tf, true);
    }

    private void Remove(TreeDecorType type, Transform tf)
    {
      ChangeList(type, tf, false);
    }

    private void ChangeList(TreeDecorType type, Transform tf, bool add)
    {
      var list = GetList(type);

      if (list != null)
      {
        // Removing first keeps each transform in a list at most once and sends a re-added one to
        // the end.
        if (list.Contains(tf))
          list.Remove(tf);

        if (add)
          list.Add(tf);
      }

      UpdateDepth();
    }

    private void UpdateDepth()
    {
      // Unity's overloaded null check is true for destroyed objects, so their entries are dropped
      // here.
      _tinsels.RemoveAll(c => c == null);
      _garlands.RemoveAll(c => c == null);
      _toys.RemoveAll(c => c == null);

      // Each entry steps 0.01 further negative from -2, so with two tinsels, one garland and one
      // toy the Z values are -2.01, -2.02, -2.03 and -2.04.
      var zOrder = -2f;
      var zDiff = -0.01f;

      foreach (var tinsel in _tinsels)
        if (tinsel != null)
          tinsel.SetZ(zOrder += zDiff);

      foreach (var garland in _garlands)
        if (garland != null)
          garland.SetZ(zOrder += zDiff);

      foreach (var toy in _toys)
        if (toy != null)
          toy.SetZ(zOrder += zDiff);
    }
    #endregion
  }
}
