/*
 * Downloads asset bundles into Unity's cache and reports progress and outcome through callbacks,
 * skipping the download when version 1 of the URL is already cached. The component registered in
 * Awake is returned as the shared instance. The field m_DownloadBundle holds the current request,
 * so a new download or a call to StopDownloadInProgress disposes the earlier request, and that
 * request's coroutine ends without calling back. While a download runs the screen is kept awake.
 * Successful downloads of the two configured location URLs are also logged as analytics events.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Net;

public class AssetBundleManager : MonoBehaviour {
	private WWW m_DownloadBundle;
	private float ContentLength=1000000f;
	private bool m_isNetworkAvailable =true;
    
	public AssetBundleManager()
	{
		
	}
	
	static AssetBundleManager m_globalRef = null;

	void Awake()
	{
		// Until some instance has run Awake, SharedInstance returns null; an instance that wakes
		// later replaces the earlier reference.
		m_globalRef = this;
	}

	public static AssetBundleManager SharedInstance()
	{
		return m_globalRef;
	}

	public bool checkIfAssetAvailable(string inURL)
	{
		// The version is fixed at 1, the same version the download calls use, so only bundles
		// cached under version 1 count as available.
		if (Caching.IsVersionCached(inURL, 1) == true) {
			return true;
		} else {
			return false;
		}
	}
	public void downloadAssetBundles(string inAssetURL,Action<float> inProgressCallback,Action<bool> inCompleteCallback)
	{
		bool isCached = checkIfAssetAvailable (inAssetURL);
        if (isCached==true)
        {
            if (inCompleteCallback != null)
            {
                // For a cached bundle the completion callback runs at once with true, and the
                // progress callback is never called.
                inCompleteCallback(true);
            }
        }
        else
        {
            StartCoroutine(DownloadAndCache(inAssetURL, inProgressCallback, inCompleteCallback));
   
        }

		
    }


    public IEnumerator loadCachedAssetBundle(string url, string name)
    {
        WWW downloadedCache = WWW.LoadFromCacheOrDownload(url, 1);        
        yield return downloadedCache;
        AssetBundle loadedAssets = downloadedCache.assetBundle;
        loadedAssets.LoadAsset(name);
        downloadedCache.Dispose();
    }

    IEnumerator requestAssetSize(string url)
    {
        yield return null;
        WebRequest req = WebRequest.Create(url);
        using (WebResponse resp = req.GetResponse())
        {
            float.TryParse(resp.ContentLength.ToString(), out ContentLength);
        }
    }

    public float getAssetBundleSize(LocationIds inID)
	{
		// Any location other than eLocation2 and eLocation3 keeps this default of 1 MB.
		float inAssetSizeInMB = 1;

		string assetBundleURLForCroatia = GameConfigManager.SharedInstance().getURLForCroatia ();
		string assetBundleURLForTheatre = GameConfigManager.SharedInstance().getURLForTheatre();

		switch (inID) {
		case LocationIds.eLocation2:

			inAssetSizeInMB = 5.33f;
			break;
        case LocationIds.eLocation3:

            inAssetSizeInMB = 3.20f;
            break;
        }

		return inAssetSizeInMB;
	}

	public void StopDownloadInProgress()
	{
		if (m_DownloadBundle != null) {
			m_DownloadBundle.Dispose();
			m_DownloadBundle = null;
		}
		// The sleep setting is restored even when no download was active.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	IEnumerator DownloadAndCache(string inAssetURL,Action<float> inProgressCallback,Action<bool> inCompletCallback)
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		bool isNetworkAvl = true;
		// LoadFromCacheOrDownload must not start until the cache is ready, so the coroutine waits
		// a frame at a time.
		while(Caching.ready == false)
			yield return null;

		//*********************Download Single AB file from server
		if (m_DownloadBundle != null) 
		{
			// Disposing here cancels an earlier download, whose coroutine then sees the field hold
			// another request and ends.
			m_DownloadBundle.Dispose();
		}
		WWW download = WWW.LoadFromCacheOrDownload (inAssetURL, 1);
		m_DownloadBundle = download;

		// The field turns null when StopDownloadInProgress runs, or holds a newer request; the
		// check after the loop then skips both completion outcomes.
		while (m_DownloadBundle == download && m_DownloadBundle.isDone == false) 							//downloading at progress
		{
			if(inProgressCallback != null)
			{
				inProgressCallback(m_DownloadBundle.progress);
			}

			// Losing reachability ends the wait at once, and the download is then reported as
			// failed even though the request itself has no error.
			if(isNetworkConnected() == false)
			{
				isNetworkAvl = false;
				break;
			}
			yield return null;
		}


		if(m_DownloadBundle == download)
		{
		if(m_DownloadBundle.error != null ||  isNetworkAvl==false)			//download fails
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Debug.Log("Download not Completed");
			if(inCompletCallback != null)
			{
				inCompletCallback(false);
			}
		} else 																	//Download Completed
		{
            
				// Reading assetBundle loads the bundle from the finished request before the
				// request is disposed below.
				AssetBundle loadedAssets = m_DownloadBundle.assetBundle;
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
				Debug.Log("Download Completed");

				if(inCompletCallback != null)
				{
					inCompletCallback(true);
				}

                                    
                string croatiaURL = GameConfigManager.SharedInstance().getURLForCroatia();
                string theatreURL = GameConfigManager.SharedInstance().getURLForTheatre();

                // Only exact matches with the two configured URLs are logged; other successful
                // downloads send no analytics event.
                if (croatiaURL.Equals(inAssetURL))
                {
                    FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
                    FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("Croatia", "Download Completed");
                    FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAssetDownload, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
                }
                else if (theatreURL.Equals(inAssetURL))
                {
                    FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
                    FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("Theatre", "Download Completed");
                    FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAssetDownload, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
                }
            
		}
        }
		// A request that was superseded was already disposed by the code that replaced it, so only
		// the current owner disposes here.
		if (m_DownloadBundle == download)
		{
			m_DownloadBundle.Dispose();
		}
	}
	
	bool isNetworkConnected()
	{
		// Only NotReachable counts as offline; any other reachability value is treated as
		// connected.
		bool STATUS =true;
		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			STATUS=false;
		}
		return STATUS;
	}
}
