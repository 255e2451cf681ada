/*
 * Holds the prefab that RequestController clones per request; the prefab needs a RequestObject.
 */
using UnityEngine;

public class RequestView : MonoBehaviour
{
    public GameObject RequestPrefab;
}
