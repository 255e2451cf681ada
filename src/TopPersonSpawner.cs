/*
 * Declares a component type that adds no members to its Spawner base.
 */
using Events;
using UnityEngine;
using UniRx;
using Zenject;
using Tree;

public class TopPersonSpawner : Spawner
{
}
