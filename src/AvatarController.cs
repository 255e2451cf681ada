/*
 * Loads user avatar images and announces each result, whether a texture or null, through both
 * EventPublisher and the OnAvatarLoaded event. LoadAvatar starts a coroutine on the shared
 * AsyncProcessor. The coroutine reads a cached PNG from persistentDataPath/avatars, named by auth
 * type plus id. If there is no cached file, it downloads the URL with a polling timeout and can
 * write the result back to that cache. GIF URLs end the coroutine at once and produce no event.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Zenject;

public class AvatarController : IInitializable
{
    public event Action<LoadedAvatarData> OnAvatarLoaded;

	private readonly AsyncProcessor _asyncProcessor;
	private readonly IIntegrationController _integrationController;

	public AvatarController(AsyncProcessor asyncProcessor, IIntegrationController integrationController)
    {
		_asyncProcessor = asyncProcessor;
		_integrationController = integrationController;
    }

    public void Initialize()
    {
    }

    public void LoadAvatar(string avatarUrl, string id, bool write)
    {             
        _asyncProcessor.StartCoroutine(LoadAvatarIEnumerator(avatarUrl, id, write));
    }

    private IEnumerator LoadAvatarIEnumerator(string avatarUrl, string id, bool write)
    {
        if(IsGif(avatarUrl))
        {
            yield break;
        }
        // The cache file name joins the auth type and the id, so the same id under a different
        // login type gets its own file.
        string type = _integrationController.GetAuthData().Type.ToString();
		string filename = Application.persistentDataPath + "/avatars/" + type + id + ".png";

       if (!Directory.Exists(Application.persistentDataPath + "/avatars"))
       {
           Directory.CreateDirectory(Application.persistentDataPath + "/avatars");
       }
        
        if (File.Exists(filename))
        {
            byte[] fileBytes;
            using (FileStream SourceStream = File.Open(filename, FileMode.Open))
            {
                fileBytes = new byte[SourceStream.Length];
                SourceStream.Read(fileBytes, 0, (int)SourceStream.Length);
            }

            // LoadImage replaces the initial 100x100 size with the dimensions of the decoded
            // image.
            Texture2D tex = new Texture2D(100, 100, TextureFormat.RGBA32, false);
            tex.LoadImage(fileBytes);
            FireOnAvatarLoadedEvent(tex, id);
        }
        else if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            FireOnAvatarLoadedEvent(null, id);
        }
        else
        {
            WWW img = new WWW(avatarUrl);
            float time = 0;

            // The loop polls once per second, so the timeout is counted in whole seconds. With
            // TIMEOUT_IN_SECONDS of 5, a request still running after five one-second waits is
            // reported as null.
            while (time < DownloadSettings.TIMEOUT_IN_SECONDS && !img.isDone)
            {
                yield return new WaitForSeconds(1);
                time++;
            }

            // A download that completes only as the counter reaches the limit is still treated as
            // a timeout, because only time is checked here.
            if (time >= DownloadSettings.TIMEOUT_IN_SECONDS)
            {
                FireOnAvatarLoadedEvent(null, id);
            }
            else
            {
                Texture2D downloaded = string.IsNullOrEmpty(img.error) ? img.texture : null;
                if (downloaded != null)
                {
                    // The downloaded image is re-encoded to PNG and cached only when write is set.
                    // A cached file is then read from disk on later calls.
                    if (write)
                    {
                        byte[] bytes = downloaded.EncodeToPNG();

                        using (FileStream SourceStream = File.Open(filename, FileMode.Create))
                        {
                            SourceStream.Write(bytes, 0, bytes.Length);
                        }
                    }

                    FireOnAvatarLoadedEvent(downloaded, id);
                }
                else
                {
                    FireOnAvatarLoadedEvent(null, id);
                }
            }
        }
    }

    /// <summary>
    /// Each notification builds its own LoadedAvatarData, so the published event and the C# event
    /// receive separate instances holding the same texture.
    /// </summary>
    private void FireOnAvatarLoadedEvent(Texture2D texture, string id)
    {
        EventPublisher.Publish(new Events.AvatarLoaded(new LoadedAvatarData(texture, id)));
        if (OnAvatarLoaded != null)
        {
            OnAvatarLoaded(new LoadedAvatarData(texture, id));
        }
    }

    /// <summary>
    /// Compares the last four characters case-sensitively, so ".GIF" is not matched. A URL shorter
    /// than four characters makes Substring throw.
    /// </summary>
    public static bool IsGif(string url)
    {
        string extension = url.Substring(url.Length - 4, 4);
        if (extension == ".gif")
        {
            return true;
        }
        return false;
    }
}


/// <summary>
/// Pairs a loaded texture, which is null when loading failed, with the id it was requested for.
/// </summary>
public class LoadedAvatarData
{
    public Texture2D Texture;
    public string Id;

    public LoadedAvatarData(Texture2D texture, string id)
    {
        Texture = texture;
        Id = id;
    }
}
