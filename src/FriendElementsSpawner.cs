#if UNITY_EDITOR
using UnityEditor;
#endif
using Network.Social.Face_book;
using UnityEngine;

internal class FriendElementsSpawner : MonoBehaviour {

}
