using UnityEngine;

namespace Tree
{
	// Restricts a toy tutor to affect other elements but the tutor itself.
	public class TreeTutorSwitch : MonoBehaviour
	{
		void Start()
		{
			Deactivate();
		}

		void OnEnable()
		{
			Deactivate();
		}

		void Deactivate()
		{
			_on.SetActive(false);
			_off.SetActive(false);
		}

		[SerializeField]
		private GameObject _on;

		[SerializeField]
		private GameObject _off;
	}
}
