/*
 * Empty internal MonoBehaviour that adds no data or behaviour to its GameObject.
 */
using UnityEngine;

internal class EmptyFolderCleaner : MonoBehaviour 
{
}
