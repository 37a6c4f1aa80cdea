/*
 * Wraps one Audience Network interstitial ad: Start builds it, hooks its callbacks and requests a
 * load. Each request, delivery, click and close is logged to Flurry, tagged with the current level
 * number. The load-success and failure callbacks set two flags that callers read. ShowInterstitial
 * plays the ad only once it has loaded. On close, the stored callback receives true, then the ad
 * is rebuilt and reloaded, so the cycle repeats.
 */
using System;
using UnityEngine;
using AudienceNetwork;

public class FBInterstitialAds : MonoBehaviour {
	private InterstitialAd interstitialAd;
	
	/// <summary>
	/// Set only by CachingAdSuccess and cleared on close; ShowInterstitial needs it true.
	/// </summary>
	private bool isLoaded;
    /// <summary>
    /// Not reset when a new request starts; only a success or a close clears it.
    /// </summary>
    private bool isFailed;
    public bool isFBInterstitialCached
    {
        get { return isLoaded; }
    }
    public bool isFBInterstitialFailedToCache
    {
        get { return isFailed; }
    }

	void Start () {
		InitializeInterstitial ();
	}
	
	public void InitializeInterstitial(){
		DebugUtility.Log ("FBInterstitialAds: Initialize FB Interstitial");
		// A fresh ad object is built on every initialize, including after each close; the one
		// before it is disposed.
		if (interstitialAd != null)
		{
			interstitialAd.Dispose();
		}
		InterstitialAd tempInterstitialAd = new InterstitialAd("YOUR_PLACEMENT_ID");
		interstitialAd = tempInterstitialAd;
		interstitialAd.Register (this.gameObject);
		
		// Set delegates to get notified on changes or when the user interacts with the ad.
		tempInterstitialAd.InterstitialAdDidLoad = CachingAdSuccess;
		tempInterstitialAd.InterstitialAdDidFailWithError = InterstitialFailed;
		tempInterstitialAd.InterstitialAdDidClick = didClickAd;
		tempInterstitialAd.InterstitialAdDidClose = didCloseAd;
		
		// Initiate a request to load an ad.
		cacheAd ();
	}

	/// <summary>
	/// Clears the shared attribute dictionary before refilling it, so the event carries a single
	/// key; for example, level 7 gives "Level_007".
	/// </summary>
	public void cacheAd(){
        FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
        FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("FB Interstitial Ad", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
		FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialRequests, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
		
		interstitialAd.LoadAd();
	}
	
	/// <summary>
	/// Persists across shows, and a null argument keeps the previous callback; didCloseAd always
	/// invokes it with true.
	/// </summary>
	private Action<bool> m_Callback;
	public void ShowInterstitial(Action<bool> inCallback)
	{
		if(inCallback != null)
		{
			m_Callback = inCallback;
		}
		
		// When nothing is loaded, no ad plays and the callback is not invoked here.
		if(isLoaded){
			interstitialAd.Show();
		}
	}
	
	void OnDestroy() {
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }

		DebugUtility.Log("FBInterstitialAds was destroyed!");
	}
	
	void CachingAdSuccess(){
		isLoaded= true;
        isFailed = false;

        FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
        FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("FB Interstitial Ad", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
		FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialDelivered, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
		
		DebugUtility.Log ("FBInterstitialAds: Cache success");
	}
	
	/// <summary>
	/// Leaves isLoaded unchanged and makes no new load request.
	/// </summary>
	void InterstitialFailed(string error){
		DebugUtility.Log ("FBInterstitialAds: Failed To Load");
        isFailed = true;
	}

	void didClickAd(){
		DebugUtility.Log ("FBInterstitialAds: Did Clicked Ad ");

        FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
        FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("FB Interstitial Ad", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
        FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialClicked, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
    }

	void didCloseAd(){
        FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
        FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("FB Interstitial Ad", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
        FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialShowed, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
		
		DebugUtility.Log ("FBInterstitialAds: Did Close ");
		// Flags are cleared before the callback runs, so the caller sees no cached ad while the
		// replacement loads.
		isLoaded = false;
        isFailed = false;

        if (m_Callback != null)
        {
            m_Callback(true);
        }

		InitializeInterstitial();
	}
}
