/*
 * Scene component that exposes the Transform under which ItemsFactory parents the items it hands
 * out.
 */
using UnityEngine;

public class ItemsFactoryView : MonoBehaviour
{
    public Transform ItemsParent;
}
