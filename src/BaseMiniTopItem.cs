/*
 * Empty subclass of BasePersonNode that adds no members of its own.
 */
using UnityEngine;
using Game.VisualEffectsSystem;

public class BaseMiniTopItem : BasePersonNode
{

}
