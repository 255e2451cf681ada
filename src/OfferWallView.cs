/*
 * Empty MonoBehaviour that hosts OfferWallController's coroutines.
 */
using UnityEngine;

public class OfferWallView : MonoBehaviour {
}
