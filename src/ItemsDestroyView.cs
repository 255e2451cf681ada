/*
 * Empty MonoBehaviour that the destroy controller uses for running coroutines.
 */
using UnityEngine;

public class ItemsDestroyView : MonoBehaviour
{
    
}
