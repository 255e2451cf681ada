/*
 * Empty MonoBehaviour component that declares no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaymentView : MonoBehaviour {
	
}
