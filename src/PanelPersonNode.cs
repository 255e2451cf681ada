/*
 * Empty subclass of BasePersonNode that adds no members of its own.
 */
using UnityEngine;

public class PanelPersonNode : BasePersonNode
{

}
