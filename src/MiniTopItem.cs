/*
 * Mini top entry that adds a score label to the base person node display.
 */
using UnityEngine;

public class MiniTopItem : BaseMiniTopItem
{
#region Inspector

    [SerializeField]
    protected TextMeshController _scoreTextMesh;

#endregion

    public override void Initialize(PersonNodeData data)
    {
        base.Initialize(data);

        // Only MiniTopPersonData carries a score. For other data the base display stays, and an
        // error is logged instead of a score.
        MiniTopPersonData personData = data as MiniTopPersonData;

        if (personData != null)
        {
            _personId = personData.Id;
            _scoreTextMesh.Text = personData.Score.ToString();
            _scoreTextMesh.Commit();
        }
        else
        {
            Debug.LogError("cannot display score for: " + data.Id);
        }
    }
}
