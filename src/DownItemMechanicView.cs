/*
 * Empty MonoBehaviour injected into DownItemMechanic as its view.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class DownItemMechanicView : MonoBehaviour
{
}
