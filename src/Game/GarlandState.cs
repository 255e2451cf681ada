/*
 * Three states: Inactive 0, Active 1 and Activated 2; an unset value reads as Inactive.
 */
using UnityEngine;
 
namespace Game
{
 public enum GarlandState
 {
     Inactive,
     Active,
     Activated
 }
}
