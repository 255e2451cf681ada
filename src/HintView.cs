/*
 * An empty MonoBehaviour that gives HintController a scene object to run its hint coroutine on.
 */
using UnityEngine;

public class HintView : MonoBehaviour
{
}
