using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Windows;

[ExecuteInEditMode]
public class WinLister : MonoBehaviour 
{
	public ListerType listerType = ListerType.Windows;
	public bool AutoUpdate = true;
	public bool AutoSort = true;

	private Transform _tf;

	private Transform _txtParent;

	private List<Transform> _windows;
	private List<TextMesh> _texts;

	public int size = 5;
	public float dx = 700;
	public float dy = 800;

	public Transform WndParent;
	public GameObject TextPrefab;

	public bool forceSize = false;

	void Update () 
	{
		if(AutoUpdate)
		{
			_tf = transform;

			string textParentName = "Texts";

			for(int i = 1; i < _tf.childCount;) {
				DestroyImmediate(_tf.GetChild(i).gameObject);
			}

			_txtParent = new GameObject().transform;
			_txtParent.parent = _tf;
			_txtParent.name = textParentName;

			_texts = new List<TextMesh>();

			_windows = new List<Transform>();

			for(int i = 0; i < WndParent.childCount; ++i) {
				Transform child = WndParent.GetChild(i);
				_windows.Add(child);
			}

			if(AutoSort) 
			{
				if(listerType == ListerType.Items) {
					_windows = _windows.OrderBy(x => (ItemType)System.Enum.Parse(typeof(ItemType), x.name.Replace("Prefab", string.Empty))).ToList();
				} else {
					_windows = _windows.OrderBy(x => x.name).ToList();
				}
			}

			int c = 0;
			int count = _windows.Count;
			int s = (int)(Mathf.Sqrt(count)*1.5f);
			if(forceSize) s = size;

			foreach (Transform child in _windows) 
			{
				child.parent = _tf;
				child.parent = WndParent;

				string newName = child.name;
				child.name = newName.Replace(" (Clone)", string.Empty);
				switch (listerType) 
				{
				case ListerType.Windows:
					BaseWindow wnd = child.GetComponent<BaseWindow>();
					newName = newName.Replace("Window", string.Empty);
					break;

				case ListerType.Tutorials:
					#if UNITY_EDITOR
					tk2dSprite[] trs = child.GetComponentsInChildren<tk2dSprite>();
					foreach (tk2dSprite t in trs) {
					}
					#endif
					break;

				case ListerType.Items:
					newName = newName.Replace("Prefab", string.Empty);
					break;
					
				default:
					break;
				}

				GameObject go = Instantiate(TextPrefab);
				go.transform.parent = _txtParent;
				go.transform.name = newName;

				TextMesh txt = go.GetComponent<TextMesh>();
				txt.text = newName;
				_texts.Add(txt);

				var xi = c%s;
				var yi = c/s;
				child.position = new Vector3(xi*dx, yi*dy , 0);
				go.transform.position = child.position + new Vector3(-0.45f*dx, 0, -1);

				c++;
			}
		}
	}

}
