// Stands in for the in-app web view plugin (WebViewObject): nothing is shown; a loaded page answers the callback on the next frame as if the user finished the dialog.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A loaded page "finishes" one frame later: the callback gets the redirect URL with a fragment,
/// "#success=1&amp;access_token=..&amp;user_id=..&amp;expires_in=86400" with the test user of the network it serves
/// when the stub user approves, or "#error=access_denied&amp;cancel=1" when not, and the web view's GameObject is
/// destroyed.
/// Members whose names start with Stub exist only in this stand-in.
/// </summary>
public class WebViewObject : MonoBehaviour
{
    /// <summary>Stub only: whether the user approves the dialogs (default true).</summary>
    public static bool StubApprove = true;
    /// <summary>
    /// Stub only: the user id an approved dialog hands back, by the name of the network that SetRequestType gave
    /// (VK 200001, OK 300001); the token is "&lt;network in lower case&gt;-test-token-&lt;id&gt;", the form the stand-in servers accept.
    /// </summary>
    public static readonly Dictionary<string, string> StubUserIds = new Dictionary<string, string>();
    /// <summary>Stub only: when set, gives the callback text for (loaded URL, redirect URL) instead of the rule above.</summary>
    public static Func<string, string, string> StubAnswer;
    /// <summary>Stub only: every URL loaded, in order.</summary>
    public static readonly List<string> StubLoadedUrls = new List<string>();

    static WebViewObject()
    {
        StubReset();
    }

    /// <summary>Stub only: restores the defaults above.</summary>
    public static void StubReset()
    {
        StubApprove = true;
        StubUserIds.Clear();
        StubUserIds["VK"] = "200001";
        StubUserIds["OK"] = "300001";
        StubAnswer = null;
        StubLoadedUrls.Clear();
        ExitButtonLabel = null;
    }

    /// <summary>The text of the close button.</summary>
    public static string ExitButtonLabel;

    private Action<string> _callback;
    private Enum _networkType;
    private Enum _requestType;

    public void Init(Action<string> cb = null)
    {
        _callback = cb;
    }

    /// <summary>Tells the page which network and which kind of request it serves.</summary>
    public void SetRequestType(Enum networkType, Enum requestType)
    {
        _networkType = networkType;
        _requestType = requestType;
    }

    public void LoadURL(string url)
    {
        LoadURLRedirect(null, url);
    }

    /// <summary>Loads the URL; the dialog ends at the redirect URL (or, when that is empty, at the URL's redirect_uri).</summary>
    public void LoadURLRedirect(string redirectUrl, string url)
    {
        StubLoadedUrls.Add(url);
        StartCoroutine(Finish(url, redirectUrl));
    }

    public void ResetCookies(Action callback)
    {
        StartCoroutine(FinishReset(callback));
    }

    private IEnumerator Finish(string url, string redirectUrl)
    {
        yield return null;
        var answer = StubAnswer != null ? StubAnswer(url, redirectUrl) : DefaultAnswer(url, redirectUrl);
        var callback = _callback;
        _callback = null;
        Destroy(gameObject);
        if (callback != null) callback(answer);
    }

    private IEnumerator FinishReset(Action callback)
    {
        yield return null;
        Destroy(gameObject);
        if (callback != null) callback();
    }

    private string DefaultAnswer(string url, string redirectUrl)
    {
        var target = redirectUrl;
        if (string.IsNullOrEmpty(target)) target = QueryValue(url, "redirect_uri");
        if (string.IsNullOrEmpty(target)) target = url ?? string.Empty;
        var hash = target.IndexOf('#');
        if (hash >= 0) target = target.Substring(0, hash);
        if (!StubApprove) return target + "#error=access_denied&cancel=1";
        string network = _networkType == null ? string.Empty : _networkType.ToString();
        string id;
        StubUserIds.TryGetValue(network, out id);
        return target + "#success=1&access_token=" + network.ToLowerInvariant() + "-test-token-" + id + "&user_id=" + id + "&expires_in=86400";
    }

    private static string QueryValue(string url, string name)
    {
        if (string.IsNullOrEmpty(url)) return null;
        var q = url.IndexOf('?');
        if (q < 0) return null;
        foreach (var part in url.Substring(q + 1).Split('&', '#'))
        {
            var eq = part.IndexOf('=');
            if (eq > 0 && part.Substring(0, eq) == name)
                return Uri.UnescapeDataString(part.Substring(eq + 1));
        }
        return null;
    }
}
