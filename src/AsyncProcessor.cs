/*
 * An empty MonoBehaviour whose instance lets plain classes such as AvatarController start
 * coroutines.
 */
using UnityEngine;

public class AsyncProcessor : MonoBehaviour
{
}
