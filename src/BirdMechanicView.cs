/*
 * Empty MonoBehaviour that BirdMechanic uses to run its coroutines.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class BirdMechanicView : MonoBehaviour
{
}
