/*
 * Fetches a weighted list of cross-promotion banners, reads one banner image from disk or
 * downloads it, and keeps it as a hidden sprite ready to show in a window. Initialize loads
 * today's shown banner IDs from PlayerPrefs, deletes image files not accessed for 30 days, and
 * starts preloading after one second. ShowCachedBanner opens the window and records the banner ID
 * so the banner is filtered out for the rest of the day. CrossPromoWindowClosed releases the
 * sprite and preloads the next banner, and isPreloading keeps preload coroutines from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game;
using Game.Battle;
using Game.GUI.Windows;
using JsonObject;
using UnityEngine;
using Windows;
using Zenject;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


public class CrossPromoController : IInitializable
{
    #region PROPERTIES
    private const bool _isDebug = false;
    
    public const string PromoUrl = "http://crosspromo.example/v1";
    private const int clientId = 140;
    public const string CROSSPROMO_VERSION = "U.1.0";

    /// <summary>
    /// The request sends this format code, and FilterBanners requires it again on each returned
    /// banner.
    /// </summary>
    private const string bannerCode = "mobile-popup-portrait-960";
    /// <summary>
    /// IDs shown on the stored day; LoadPrefs empties the list when the day changes.
    /// </summary>
    private List<int> _showedBannersToday = new List<int>();
    private string _crosspromoLastDay;

    private readonly AsyncProcessor _asyncProcessor;
    private readonly ISocialController _socialController;
    private readonly IWindowsController _windowsController;
    private readonly IAnalyticsController _analyticsController;
    private readonly CrossPromoAnalyticsController _crossPromoAnalyticsController;

    /// <summary>
    /// A successful preload sets cachedBanner and cachedSprite together, and ShowCachedBanner needs
    /// both of them to be set.
    /// </summary>
    private JSON cachedBanner;
    private JSON cachedClientInfo;
    private tk2dSprite cachedSprite;
    /// <summary>
    /// Set by PreloadNext and cleared when TryLoadBanner finishes or CleanCache runs; while it is
    /// set, PreloadNext does nothing.
    /// </summary>
    private bool isPreloading;
    /// <summary>
    /// Not written to PlayerPrefs, so the once-per-win limit lasts only as long as this instance.
    /// </summary>
    private bool _isNoMoreForWinToday;
    #endregion PROPERTIES
    
    public CrossPromoController(AsyncProcessor asyncProcessor, ISocialController socialController, IWindowsController windowsController, IAnalyticsController analyticsController, CrossPromoAnalyticsController crossPromoAnalyticsController)
    {
        _asyncProcessor = asyncProcessor;
        _socialController = socialController;
        _windowsController = windowsController;
        _analyticsController = analyticsController;
        _crossPromoAnalyticsController = crossPromoAnalyticsController;
    }

    /// <summary>
    /// LoadPrefs runs first, so today's shown IDs are present before any banner list is filtered.
    /// </summary>
    public void Initialize()
    {
        LoadPrefs();
        CheckOldCachedFiles();
        _asyncProcessor.StartCoroutine(PreloadWithDelay());
    }

    #region PRELOAD

    private IEnumerator PreloadWithDelay()
    {
        yield return new WaitForSeconds(1f);
        PreloadNext();
    }

    #endregion

    /// <summary>
    /// Returns false without showing anything when cross promo is unavailable, when nothing is
    /// cached yet (a preload starts instead), or when a first-victory banner was already shown.
    /// </summary>
    public bool ShowCachedBanner(Action callback, CrossPromoCallReason reason)
    {
        if (!UserDataHolder.IsCrossPromoAvailable())
        {
            return false;
        }

        if (cachedSprite == null || cachedBanner == null)
        {
            DebugLog("[CrossPromo]: No cached banners, preload it instead show");
            PreloadNext();
            return false;
        }

        if (reason == CrossPromoCallReason.FirstVictory && _isNoMoreForWinToday)
        {
            return false;
        }

        _crossPromoAnalyticsController.Initialize(cachedClientInfo, cachedBanner);
        _windowsController.OpenWindow(WindowType.CrossPromo, new CrossPromoWindowParams(cachedBanner, cachedSprite, callback));
        _analyticsController.SendCrossPromoScreenViewEvent(cachedBanner.ToString("ProjectSlug"), CrossPromoType.CrossPromo, 0);
        // The ID is saved at once, so the banner stays out of FilterBanners results for the rest
        // of the day, even after a restart.
        _showedBannersToday.Add(cachedBanner.ToInt("ID"));
        
        if (reason == CrossPromoCallReason.FirstVictory)
        {
            _isNoMoreForWinToday = true;
        }

        SavePrefs();

        if (cachedBanner.ToBoolean("StatsSendShow"))
        {
            _crossPromoAnalyticsController.SendShowEvent();
        }

        return true;
    }

    /// <summary>
    /// Returns false if a preload is already running; otherwise it marks one as running and starts
    /// it.
    /// </summary>
    public bool PreloadNext()
    {
        if (isPreloading)
        {
            return false;
        }

        isPreloading = true;
        _asyncProcessor.StartCoroutine(StartPreloading());
        return true;
    }

    /// <summary>
    /// Click analytics are sent only when the banner's StatsSendShow flag is set. The shown sprite
    /// is then released and the next banner is preloaded.
    /// </summary>
    public void CrossPromoWindowClosed(bool isClicked)
    {
        if (isClicked)
        {
            if (cachedBanner.ToBoolean("StatsSendShow"))
            {
                _crossPromoAnalyticsController.SendClickEvent();
            }
        }

        CleanCache();
        PreloadNext();
    }

    /// <summary>
    /// Start load List of banners json from internet and try to choose the one for showing
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartPreloading()
    {
        // The query carries the client id, accepted format and current language; age and gender
        // are added only when a social profile exists.
        var bannersListUrl = PromoUrl + "?clientId=" + clientId + "&acceptedFormats=" + bannerCode + "&targetLocale=" + LanguageController.GetCurrentLanguageISO();
        var currentSocialProfile = _socialController.GetCurrentSocialProfile();
        if (currentSocialProfile != null)
        {
            bannersListUrl += "&targetAge=" + currentSocialProfile.Age;
            // Sex 2 maps to m and 1 maps to f; any other value keeps z.
            var targetGender = "z";
            if (currentSocialProfile.Sex == 2)
            {
                targetGender = "m";
            }

            if (currentSocialProfile.Sex == 1)
            {
                targetGender = "f";
            }

            bannersListUrl += "&targetGender=" + targetGender;
        }

        var www = new WWW(bannersListUrl);

        yield return www;

        // CleanCache also clears isPreloading, so a later PreloadNext can try again.
        if (www.error != null)
        {
            DebugLog("[CrossPromo Error]: URL Loading error: " + bannersListUrl);
            DebugLog("Error: " + www.error);

            CleanCache();

            yield break;
        }

        var dataJson = new JSON(www.text);
        var banners = dataJson.ToArray<JSON>("Banners");
        var filteredBanners = FilterBanners(banners);

        cachedClientInfo = dataJson.ToJSON("ClientInfo");
        // Each banner whose image fails to load is removed, and a new weighted pick is made, until
        // a sprite loads or no candidates remain.
        while (cachedSprite == null && 0 < filteredBanners.Count)
        {
            cachedBanner = ChooseBanner(filteredBanners);

            yield return _asyncProcessor.StartCoroutine(TryLoadBanner());

            if (cachedSprite == null)
            {
                filteredBanners.Remove(cachedBanner);
            }
        }

        if (filteredBanners.Count == 0)
        {
            DebugLog("[CrossPromo]: No more crosspromo today");
            CleanCache();
        }
    }

    /// <summary>
    /// Makes a sprite for cachedBanner. It reads a file first and downloads from the CDN only when
    /// no file exists or the file fails to decode.
    /// </summary>
    private IEnumerator TryLoadBanner(Action<JSON> AfterLoadCallback = null)
    {
        var cdnBaseUrl = cachedClientInfo.ToString("CDNBaseUrl");
        var bannerUrl = cachedBanner.ToJSON("DisplayInfo").ToString("path");
        var bannerCachedUrl = "http:" + cdnBaseUrl + bannerUrl; // banner does not have part of path like http
        // The file name is the banner path with slashes changed to dashes, e.g. /img/a.jpg becomes
        // -img-a.jpg.
        bannerUrl = bannerUrl.Replace('/', '-');
        string localPath = Application.persistentDataPath + "/crosspromo/" + bannerUrl;

        Texture2D texture = null;

        if (!Directory.Exists(Application.persistentDataPath + "/crosspromo"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/crosspromo");
        }

        if (File.Exists(localPath))
        {
            byte[] bytes;
            using (var f = new FileStream(localPath, FileMode.Open))
            {
                bytes = new byte[f.Length];
                f.Read(bytes, 0, (int) f.Length);
            }

            // The size comes from the banner's Format entry; LoadImage resizes the texture to the
            // decoded image.
            texture = new Texture2D(cachedBanner.ToJSON("Format").ToInt("Width"),
                cachedBanner.ToJSON("Format").ToInt("Height"), TextureFormat.RGB24, false);
            if (!texture.LoadImage(bytes))
                texture = null;
        }

        // A cached file that fails to decode is downloaded again and overwritten.
        if (texture == null)
        {
            var bannerCachedWWW = new WWW(bannerCachedUrl);
            yield return bannerCachedWWW;
            // On a download error cachedSprite stays null, so StartPreloading drops this banner
            // and picks another.
            if (bannerCachedWWW.error != null)
            {
                CleanCache();
                DebugLog("[CrossPromo Error]: Error loading crosspromo image");
                yield break;
            }

            texture = bannerCachedWWW.texture;
                // A failed disk write is only logged; the downloaded texture is still used.
                try
                {
                    var bytes = texture.EncodeToJPG(85);
                    using (var f = new FileStream(localPath, FileMode.Create))
                    {
                        f.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
        }

        DebugLog("[CrossPromo]: Preloading complete");

        // The pivot is the texture centre by integer division, e.g. 961x640 gives (480, 320).
        cachedSprite = tk2dSprite.CreateFromTexture(texture, new tk2dSpriteCollectionSize(), new Rect(0, 0, texture.width, texture.height), new Vector2(texture.width / 2, texture.height / 2)).GetComponent<tk2dSprite>();
        // The sprite stays hidden and survives scene loads until CleanCache destroys it.
        cachedSprite.GetComponent<MeshRenderer>().enabled = false;

        UnityEngine.Object.DontDestroyOnLoad(cachedSprite.gameObject);
        UnityEngine.Object.DontDestroyOnLoad(cachedSprite.Collection.gameObject);
        isPreloading = false;

        if (AfterLoadCallback != null)
        {
            AfterLoadCallback(cachedBanner);
        }
    }

    /// <summary>
    /// Deletes files last accessed more than 30 days ago; an IO exception is logged and ends the
    /// sweep.
    /// </summary>
    private void CheckOldCachedFiles()
    {
        try
        {
            var path = Application.persistentDataPath + "/crosspromo/";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            var files = Directory.GetFiles(path);
            for (var i = 0; i < files.Length; i++)
            {
                var fi = new FileInfo(files[i]);
                if ((DateTime.Now - fi.LastAccessTime).TotalDays > 30)
                {
                    File.Delete(files[i]);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("[CrossPromo]: CheckOldCachedFiles " + e.Message);
        }
    }

    /// <summary>
    /// Destroys the sprite and its collection after half a second and clears cachedBanner only when
    /// a sprite existed; isPreloading is cleared in both cases.
    /// </summary>
    private void CleanCache()
    {
        if (cachedSprite != null)
        {
            Object.Destroy(cachedSprite.Collection.gameObject, 0.5f);
            Object.Destroy(cachedSprite.gameObject, 0.5f);
            cachedSprite = null;
            cachedBanner = null;
        }

        isPreloading = false;
    }

    /// <summary>
    /// Weighted pick, e.g. weights 1 and 3 sum to 4; a draw of 2.5 minus 1 leaves 1.5, minus 3
    /// drops below zero, so the second banner wins. StartPreloading calls this only with a
    /// non-empty list.
    /// </summary>
    private JSON ChooseBanner(List<JSON> banners)
    {
        var weights = new float[banners.Count];
        var sumWeight = 0f;
        for (var i = 0; i < banners.Count; i++)
        {
            weights[i] = banners[i].ToFloat("Weight");
            sumWeight += weights[i];
        }

        var choose = Random.Range(0f, sumWeight);
        for (var i = 0; i < weights.Length; i++)
        {
            choose -= weights[i];
            if (choose <= 0f)
            {
                return banners[i];
            }
        }

        // Reached only if choose stays above zero after every weight is subtracted.
        return banners[banners.Count - 1];
    }

    /// <summary>
    /// Keeps banners whose Format Code equals bannerCode and whose ID is not in today's shown list.
    /// </summary>
    private List<JSON> FilterBanners(JSON[] banners)
    {
        var filteredBanners = new List<JSON>();

        for (var i = 0; i < banners.Length; i++)
        {
            if (banners[i].ToJSON("Format").ToString("Code") == bannerCode
                && !_showedBannersToday.Contains(banners[i].ToInt("ID")))
            {
                filteredBanners.Add(banners[i]);
            }
        }

        return filteredBanners;
    }

    /// <summary>
    /// A missing stored day defaults to today, so the first run reads the empty default list. The
    /// day is written with the short date pattern and parsed with DateTime.Parse, both under the
    /// current culture.
    /// </summary>
    private void LoadPrefs()
    {
        _crosspromoLastDay = PlayerPrefs.GetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
        
        if (DateTime.Parse(_crosspromoLastDay).Equals(DateTime.Today))
        {
            var showedBannersTodayJson = PlayerPrefs.GetString("ShowedBannersToday", "{\"list\": []}");
            var showedBannersToday = new JSON(showedBannersTodayJson);
            _showedBannersToday = new List<int>(showedBannersToday.ToArray<int>("list"));
            DebugLog("[CrossPromo]: Loaded banners today: " + showedBannersToday.serialized);
        }
        else
        {
            _showedBannersToday = new List<int>();
            DebugLog("[CrossPromo]: Refresh days");
        }
    }

    /// <summary>
    /// Writes the list as {"list": [...]}, the shape LoadPrefs reads back.
    /// </summary>
    private void SavePrefs()
    {
        PlayerPrefs.SetString("CrossPromoLastDay", DateTime.Today.ToString("d"));

        var saveData = new Dictionary<string, object>();
        saveData.Add("list", _showedBannersToday);
        var json = new JSON();
        json.fields = saveData;
        PlayerPrefs.SetString("ShowedBannersToday", json.serialized);
    }

    private void ResetPrefs()
    {
        PlayerPrefs.SetString("CrossPromoLastDay", DateTime.Today.ToString("d"));
        PlayerPrefs.SetString("ShowedBannersToday", "{\"list\": []}");
    }

    #region DEBUG

    /// <summary>
    /// The body is empty, so every DebugLog message in this class is discarded.
    /// </summary>
    private void DebugLog(System.Object msg)
    {
    }

    #endregion DEBUG
}
