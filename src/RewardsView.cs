/*
 * A component with no state or behaviour of its own.
 */
using UnityEngine;

public class RewardsView : MonoBehaviour
{
    public RewardsView()
    {
    }
}
