using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Uploads a picture to the image server, which answers with the URL the picture is served at.
/// </summary>
public static class ImageUploadHelper
{
    private const string UPLOAD_URL = "http://imageproxy.example/PostImage.ashx";

    /// <summary>
    /// The callback gets the picture's URL, or an empty string when the upload failed.
    /// </summary>
    public static IEnumerator UploadImage(byte[] image, Action<string> callback)
    {
        var www = new WWW(UPLOAD_URL, image);
        yield return www;

        callback(string.IsNullOrEmpty(www.error) ? www.text.Trim() : string.Empty);
    }
}
