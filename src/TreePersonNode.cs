using UnityEngine;

public class TreePersonNode : BasePersonNode
{
    [SerializeField]
    private TextMeshController _nameTextMesh;

    public override void Initialize(PersonNodeData data)
    {
        base.Initialize(data);
        var textTemplate = "{0}";
        _nameTextMesh.Text = string.Format(textTemplate, data.Name);
        _nameTextMesh.Commit();
    }
}
