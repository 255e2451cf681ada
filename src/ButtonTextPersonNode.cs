/*
 * Adds a name label to the clickable person node, which is set after the base initialization.
 */
using UnityEngine;

public class ButtonTextPersonNode : ButtonPersonNode
{

	[SerializeField]
	private TextMeshController _nameTextMesh;

	public override void Initialize(PersonNodeData data)
	{
		base.Initialize(data);
		if (!string.IsNullOrEmpty(data.Name))
		{
			_nameTextMesh.Text = data.Name;
			_nameTextMesh.Commit();
		}
	}
}
