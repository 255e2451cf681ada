/*
 * An empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

internal class FriendNodeSpawner : MonoBehaviour
{
}
