/*
 * Schedules local reminders when the app is paused and cancels all of them when it resumes, driven
 * by the view's pause event. Scheduling happens only when the local hour is 11 to 20. It first
 * sets a lives reminder when lives are below the maximum, then reminders 2, 5, 7, 10, 14, 17 and
 * 21 days ahead with randomly chosen texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

public class NotificationSender : IInitializable, IDisposable
{
    private NotificationSenderView _view;
    private LocalNotificationManager _manager;

    const int SECONDS_IN_DAY = 60 * 60 * 24;

    public NotificationSender(NotificationSenderView view, LocalNotificationManager manager)
    {
        _view = view;
        _manager = manager;
    }

    public void Initialize()
    {
        _view.OnViewApplicationPaused += OnViewApplicationPaused;
        _manager.Init();
    }

    public void Dispose()
    {
        _view.OnViewApplicationPaused -= OnViewApplicationPaused;
    }

    void OnViewApplicationPaused(bool paused)
    {
        if (!paused)
            _manager.CancelAllNotifications();
        else SendNotifications();
    }

    private void SendNotifications()
    {
        var currTime = DateTime.Now;

        // Hours up to 10 and from 21 on are skipped, leaving 11:00 to 20:59.
        if (currTime.Hour <= 10) return;
        if (DateTime.Now.Hour >= 21) return;

        var txt = string.Empty;
        if (UserDataHolder.GetLives() < Constants.MAX_LIVES)
        {
            txt = LanguageController.GetText(LangElement.LocalNotificationLives);
            CheckAndSendNotification((int) UserDataHolder.GetLiveTimeSpan(), txt);
        }

        List<LangElement> elements;
        elements = new List<LangElement>
        {
            LangElement.LocalNotificationDay1,
            LangElement.LocalNotificationDay2,
            LangElement.LocalNotificationDay3,
            LangElement.LocalNotificationDay4
        };
        List<int> days;
        days = new List<int> {2, 5, 7, 10, 14, 17, 21};

        foreach (var day in days)
        {
            var rnd = UnityEngine.Random.Range(0, elements.Count);
            var txt2 = LanguageController.GetText(elements[rnd]);
            CheckAndSendNotification(SECONDS_IN_DAY*day, txt2);
        }
            

    }

    void CheckAndSendNotification(int span, string text)
    {
        // Each reminder must also land in hours 11 to 20. At 15:30, a 7200 s span lands at 17:30
        // and is sent, while a 21600 s span lands at 21:30 and is dropped. Whole-day offsets keep
        // the time of day.
        var spanTime = DateTime.Now.AddSeconds(span);
        if (spanTime.Hour <= 10 || spanTime.Hour >= 21) return;
        var caption = LanguageController.GetText(LangElement.AppName);
        _manager.SendOneShotNotification(span, caption, text);
    }

}
