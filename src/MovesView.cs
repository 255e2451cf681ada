/*
 * Holds the text component where MovesController shows remaining moves.
 */
using UnityEngine;

public class MovesView : MonoBehaviour
{
    #region Public Fields

    public TextMeshController MovesText;

    #endregion
}
