/*
 * Tree person node that, after base setup, writes data.Name to its text mesh and commits it.
 */
using UnityEngine;

public class TreePersonNode : BasePersonNode
{
    [SerializeField]
    private TextMeshController _nameTextMesh;

    public override void Initialize(PersonNodeData data)
    {
        base.Initialize(data);
        _nameTextMesh.Text = string.Format("{0}", data.Name);
        _nameTextMesh.Commit();
    }
}
