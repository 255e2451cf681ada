/*
 * Empty MonoBehaviour that MixFieldController receives as its view.
 */
using UnityEngine;

public class MixFieldView : MonoBehaviour
{
}
