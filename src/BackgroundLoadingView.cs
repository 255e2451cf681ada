using UnityEngine;

/// <summary>
/// Scene object that runs the background loading coroutines of BackgroundLoadingController.
/// </summary>
public class BackgroundLoadingView : MonoBehaviour
{
}
