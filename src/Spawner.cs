using UnityEngine;

/// <summary>
/// Common base of the scene spawners (TaskSpawner, StarsSpawner, TopPersonSpawner,
/// CheatLvlBtnsSpawner); nothing calls a member of it.
/// </summary>
public class Spawner : MonoBehaviour
{
}
