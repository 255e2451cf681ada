/*
 * Forwards Unity's pause and resume callback, with its flag, to subscribers of
 * OnViewApplicationPaused.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class NotificationSenderView : MonoBehaviour
{
    public event Action<bool> OnViewApplicationPaused;

    void OnApplicationPause(bool pause)
    {
        if (OnViewApplicationPaused != null) OnViewApplicationPaused(pause);
    }
}
