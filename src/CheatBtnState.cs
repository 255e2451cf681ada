using UnityEngine;

public class CheatBtnState : MonoBehaviour
{
    void Start()
    {
#if PRODUCTION || USECRASHLITICS || UNITY_IPHONE
        gameObject.SetActive(false);
#else
        if (!CheatSettings.CanUseCheat)
        {
            gameObject.SetActive(false);
        }
#endif
    }

    void OnEnable()
    {
#if PRODUCTION || USECRASHLITICS || UNITY_IPHONE
        gameObject.SetActive(false);
#else
        if (!CheatSettings.CanUseCheat)
        {
            gameObject.SetActive(false);
        }
#endif
    }
}
