/*
 * Runs in edit mode and holds serialized references to the coloration and mechanics button lists,
 * their parents and prefabs, and a hotkeys label.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class FieldEditorView : MonoBehaviour
{
    [SerializeField] private Transform _colorationParent;
    [SerializeField] private List<tk2dUIItem> _colorationButtons;
    [SerializeField] private GameObject _colorationBtnPrefab;

    [SerializeField] private Transform _mechanicsParent;
    [SerializeField] private List<tk2dUIItem> _mechanicsButtons;
    [SerializeField] private GameObject _mechanicBtnPrefab;

    [SerializeField] private TextMeshController _hotkeysLabel;
}
