/*
 * Spawner subclass that adds no members; all its behaviour comes from Spawner.
 */
using UnityEngine;

public class CheatLvlBtnsSpawner : Spawner
{
   
}
