using UnityEngine;

public class TreePersonNode : BasePersonNode
{
    [SerializeField]
    private TextMeshController _nameTextMesh;

    public override void Initialize(PersonNodeData data)
    {
        base.Initialize(data);
        // With an empty template, string.Format returns an empty string and the name is never
        // shown.
        var textTemplate = string.Empty;
        _nameTextMesh.Text = string.Format(textTemplate, data.Name);
        _nameTextMesh.Commit();
    }
}
