/*
 * Marker component whose attribute makes Unity add a BoxCollider alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CellSizedCollider : MonoBehaviour {}
