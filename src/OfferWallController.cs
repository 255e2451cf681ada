/*
 * Fetches the cross-promotion banner list from a server once at startup, picks a subset by size,
 * and turns each banner image into an inactive tk2d sprite kept across scenes. Images are read
 * from a disk cache under persistentDataPath when possible. Otherwise they are downloaded and
 * written to that cache, with a 30-day expiry recorded in OfferWallCacheData. Initialize deletes
 * expired files and then starts the loading coroutine on the view; IsOfferWallReady reports when
 * every chosen banner has a sprite in LoadedBanners.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using Zenject;
using tk2dRuntime;
using Wizard;


public class OfferWallController : IInitializable
{
	private const int CLIENT_ID = 249;

	public List<OfferWallBannerCompleteInfo> LoadedBanners { get; private set; }
	public CrossPromoClientInfo ClientInfo { get; private set; }

	readonly OfferWallView _view;
	private int _bannersToLoadCount;
	private readonly TimeSpan EXPIRATION_SPAN = new TimeSpan(30, 0, 0, 0);
	
	private OfferWallCacheData _cacheData;
	private string _cacheBannerPath;

	private bool _isLoadingStarted;

	public OfferWallController(OfferWallView view)
	{
		_view = view;
	}

	public void Initialize()
	{
		LoadedBanners = new List<OfferWallBannerCompleteInfo>();
		_cacheBannerPath = Application.persistentDataPath + "/offerwall/";
		_cacheData = PlayerPrefsSaver.ReadOfferWallCacheData();
		CleanCache();
		_view.StartCoroutine(LoadOfferWallCoroutine());
	}

	public bool IsOfferWallReady()
	{
		// False until a list has arrived and every chosen banner is prepared; a single failed
		// image keeps it false, as does an empty or failed response.
		return _bannersToLoadCount > 0 && _bannersToLoadCount == LoadedBanners.Count;
	}

	private System.Collections.IEnumerator LoadOfferWallCoroutine ()
	{
		// Guards against a second or repeated load.
		if (_isLoadingStarted)
			yield break;

		_isLoadingStarted = true;

		yield return new WaitForSeconds (2);
		LoadedBanners.Clear ();
		StringBuilder url = new StringBuilder ();
		url.Append ("http://crosspromo.example/v1");
		url.Append ("?");
		url.AppendFormat ("clientId={0}&", CLIENT_ID);
		// The query carries the client id and the current language ISO code.
		url.AppendFormat ("targetLocale={0}", LanguageController.GetCurrentLanguageISO ());

		List<CrossPromoBannerInfo> banners = null;
		WWW www = new WWW (url.ToString());

		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			JsonObject.JSON json = new JsonObject.JSON (www.text);
			OfferWallServerResponce responce = new OfferWallServerResponce (json);
			banners = responce.Banners;
			ClientInfo = responce.ClientInfo;
		}
		
		// When the request fails, banners stays null and _bannersToLoadCount stays 0.
		if (banners != null)
		{
			List<CrossPromoBannerInfo> cutedBanners = CutBanners (banners);
			_bannersToLoadCount = cutedBanners.Count;
			// Waits for all banners to be handled before this coroutine ends.
			yield return _view.StartCoroutine (PreloadBanners (cutedBanners));
		}
	}

	private System.Collections.IEnumerator PreloadBanners (List<CrossPromoBannerInfo> bannersToLoad)
	{	
		foreach (CrossPromoBannerInfo banner in bannersToLoad)
		{
			Texture2D tex = null;
			WWW www = null;
			string cachedPath = GetCachedBannerPath (banner);

			bool needLoadOnline = true;
			bool isCahced = File.Exists (cachedPath);
			
			if (isCahced)
			{
				tex = TryLoadBannerFromDisk (cachedPath, banner);
				// A cached file that cannot be read falls back to a download.
				needLoadOnline = tex == null;
			}
			
			if (needLoadOnline)
			{
				using (www = new WWW (banner.DisplayInfo.remotePath))
				{
					yield return www;
					
					if (string.IsNullOrEmpty (www.error))
					{
						tex = www.texture;
					}
				}
			}

			if (tex != null)
			{
				PrepareBannerTexture (tex, banner);
				// Only banners that had no cached file are written and registered, with an expiry
				// 30 days from now.
				if (!isCahced)
				{
					var lastDate = DateTime.Now + EXPIRATION_SPAN;
					if (TryWriteBannerToDisk (tex, banner, cachedPath))
					{
						_cacheData.ReportBannerLoaded (banner.ID, lastDate, cachedPath);
					}
				}
			}
		}
		// Cache records are saved once, after the whole batch.
		WriteCacheData ();
		yield break;
	}

	private Texture2D TryLoadBannerFromDisk (string cachedPath, CrossPromoBannerInfo banner)
	{
		Texture2D tex = null;
		
		try
		{
			using (FileStream file = File.OpenRead (cachedPath))
			{
				byte[] bytes = new byte[file.Length];
				file.Read (bytes, 0, bytes.Length);
				// The width and height from the format are only a starting size, since LoadImage
				// resizes to the decoded image; any failure yields null and exceptions are logged.
				tex = new Texture2D (banner.Format.Width, banner.Format.Height, TextureFormat.RGB24, false);
				if (!tex.LoadImage (bytes))
					tex = null;
			}
		}
		catch (Exception e)
		{
			Debug.LogException (e);
		}

		return tex;
	}

	private bool TryWriteBannerToDisk (Texture2D tex, CrossPromoBannerInfo banner, string path)
	{
		try
		{
			if (!Directory.Exists (_cacheBannerPath))
			{
				Directory.CreateDirectory (_cacheBannerPath);
			}

			if (!File.Exists (path))
			{
				var bytes = tex.EncodeToJPG (85);
				
				using (FileStream file = new FileStream (path, FileMode.Create)) 
				{
					file.Write (bytes, 0, bytes.Length);
				}

				return true;
			}
			// An existing file counts as success without being rewritten.
			return true;
			
		}
		catch (Exception e)
		{
			Debug.LogException (e);
		}

		return false;
	}
	
	private void PrepareBannerTexture (Texture2D tex, CrossPromoBannerInfo banner)
	{
		tk2dSpriteCollectionSize size = tk2dSpriteCollectionSize.PixelsPerMeter (1);

		Rect region = new Rect (0, 0, tex.width, tex.height);

		// Integer division centers the anchor; a width of 511 pixels gives 255.
		Vector2 anchor = new Vector2 (tex.width / 2, tex.height / 2);

		var bannerObject = tk2dSprite.CreateFromTexture (tex, size, region, anchor);
		bannerObject.SetActive (false);
		bannerObject.name = "offerwall-" + banner.ID.ToString ();

		tk2dSprite bannerSprite = bannerObject.GetComponent<tk2dSprite> ();
		// The sprite and its collection survive scene loads, so LoadedBanners stays usable.
		GameObject.DontDestroyOnLoad (bannerSprite);
		GameObject.DontDestroyOnLoad (bannerSprite.Collection);

		OfferWallBannerCompleteInfo completeInfo = new OfferWallBannerCompleteInfo(banner, bannerSprite);
		LoadedBanners.Add(completeInfo);
	}

	private string GetCachedBannerPath (CrossPromoBannerInfo info)
	{
		return _cacheBannerPath + info.ID.ToString () + ".jpg";
	}

	/// <summary>
	/// Sorts with the banner type's own ordering, then selects: one big banner gives it plus up to
	/// 4 small ones, two or more big give up to 3 big and no small, none big gives up to 4 small.
	/// Example: 2 big and 5 small give 2 big; 1 big and 6 small give 5 banners.
	/// </summary>
	private List<CrossPromoBannerInfo> CutBanners (List<CrossPromoBannerInfo> banners)
	{
		banners.Sort ();

		List<CrossPromoBannerInfo> resultBanners = new List<CrossPromoBannerInfo> ();

		List<CrossPromoBannerInfo> smallBanners = new List<CrossPromoBannerInfo>();
		List<CrossPromoBannerInfo> bigBanners= new List<CrossPromoBannerInfo>();
		
		SplitBanners (banners, smallBanners, bigBanners);

		int smallCount = Mathf.Min (smallBanners.Count, 4);
		int bigCount = Mathf.Min (bigBanners.Count, 3);
		
		if (bigBanners.Count > 0)
		{
			if (bigBanners.Count == 1)
			{
				resultBanners.Add (bigBanners [0]);
				AddBanners (resultBanners, smallCount, smallBanners);
			}
			else
			{
				AddBanners (resultBanners, bigCount, bigBanners);
			}
		}
		else
		{
			AddBanners (resultBanners, smallCount, smallBanners);
		}

		return resultBanners;
	}

	private void AddBanners (List<CrossPromoBannerInfo> result, int maxCount, List<CrossPromoBannerInfo> source)
	{
		for (int i = 0; i < maxCount; i++)
		{
			result.Add (source [i]);
		}
	}

	private void SplitBanners (List<CrossPromoBannerInfo> source, List<CrossPromoBannerInfo> small, List<CrossPromoBannerInfo> big)
	{
		for (int i = 0; i < source.Count; i++)
		{
			// Banners of any other size are dropped.
			switch (source [i].Format.GetBannerType ())
			{
				case OfferWallBannerFormat.Size.Big510:
					big.Add (source [i]);
					break;
				case OfferWallBannerFormat.Size.Small250:
					small.Add (source [i]);
					break;
			}
		}
		
		Debug.Log(string.Format("[OfferWall] Loaded {0} big banners, {1} small baners", big.Count, small.Count));
	}

	private void WriteCacheData ()
	{
		PlayerPrefsSaver.WriteOfferWallCacheData (_cacheData);
	}

	private void CleanCache()
	{
		// Each expired file is deleted on its own, so one failure is logged without stopping the
		// rest.
		List<OfferWallCacheItem> expiredItems = _cacheData.GetExpiredBanners (DateTime.Now);

		foreach (var item in expiredItems)
		{
			try
			{
				File.Delete (item.Path);
				Debug.Log ("delecte cahce");
			}
			catch (Exception e)
			{
				Debug.LogException (e);
			}
		}
	}
}
