/*
 * Scene references for MovesToScoreController: windrose prefab, spawn anchor, parent, firework
 * audio.
 */
using UnityEngine;

public class MovesToScoreView : MonoBehaviour
{
    public GameObject WindRosePrefab;

    public GameObject Parent;

    public GameObject InstancePositionObject;

    public AudioSource Firework;
}
