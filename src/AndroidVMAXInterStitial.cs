/*
 * Drives an Android interstitial through VMAXPlugin and handles the SDK's ad events for both this
 * interstitial (request code 1) and the reward video (request code 2). Start initialises the SDK,
 * configures the plugin with this GameObject's name as callback handler and requests the first
 * cache. The public handlers receive the request code as a string, update the cached and failed
 * flags, and log analytics events. Reward video state is written onto
 * RewardVideoAds.SharedInstance().m_VMAX_ANDROID, and dismissing either ad fires the stored
 * callback or re-caches.
 */
using UnityEngine;
using System;

public class AndroidVMAXInterStitial : MonoBehaviour {
	private VMAXPlugin vmaxPlugin;

	private Action<bool> m_Callback;

	/// <summary>
	/// Both flags start false; each cache or failure handler for code 1 sets one true and the other
	/// false.
	/// </summary>
	private bool isInterstitialCached;
	private bool isInterstitialFailedToCache;

	public bool InterstitialCached
	{
		get {
			return isInterstitialCached;
		}
	}

	public bool InterstitialFailedToCache
	{
		get {
			return isInterstitialFailedToCache;
		}
	}

	// Use this for initialization
	void Start () {
		InitializeAndroidIntersttial();
	}

	
	void InitializeAndroidIntersttial() {
		
		VMAXPlugin.initVmaxSdk();

		// The ad spot id is a placeholder string and must be replaced for ads to be served.
		vmaxPlugin = new VMAXPlugin("YOUR_INTERSTITIAL_ADSPOT_ID", VMAXPlugin.UX_INTERSTITIAL, false);
		vmaxPlugin.setAppOrientation(VMAXPlugin.ORIENTATION_AUTO);
		vmaxPlugin.setCallbackHandlerName (gameObject.name);
		// Every handler below tests for 1 to recognise this interstitial; the reward video plugin
		// registers 2.
		vmaxPlugin.setRequestCode (1);
		vmaxPlugin.setAdListener();
		// Caching starts at once, but InterstitialCached only turns true when adViewDidCacheAd
		// arrives with code 1.
		cacheAD ();
	}

	public void cacheAD() {
		// The attribute dictionary is shared across events, so it is cleared before each one to
		// keep earlier attributes out.
		FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
		// The format "000" pads the level to three digits, so level 7 gives "Level_007".
		FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Interstitial", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));

		FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter , FlurryEvent.kFEAdInterstitialRequests, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);

		vmaxPlugin.cacheAdWithOrientation (1);
	}

	public void showAd(Action<bool> inCallback) {

		// A null argument keeps the earlier callback, which willDismissAd invokes when this
		// interstitial closes.
		if(inCallback != null) {
			m_Callback = inCallback;
		}

		vmaxPlugin.showAd();
	}


	void OnApplicationQuit() 
	{
			DebugUtility.Log ("OnApplicationQuit");
			// Releases the native plugin when the app quits.
			vmaxPlugin.onDestroy();
	}

	public void didFailedToLoadAd (string requestCode) {
		DebugUtility.Log ("didFailedToLoadAd requestCode : " + requestCode);
		// Convert.ToInt32 throws on a non-numeric string and gives 0 for null; codes other than 1
		// and 2 change nothing.
		int rc = Convert.ToInt32 (requestCode);
		if (rc == 1) {
			isInterstitialCached = false;
			isInterstitialFailedToCache = true;
		} else if (rc == 2) {
			// Code 2 failures clear the reward video's downloaded flag and mark it failed, on the
			// instance RewardVideoAds holds.
			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoDownloaded = false;
			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoFailedToCache= true;
		}
	
	}

	public void AdStateChanged (string requestCode) {
		DebugUtility.Log ("AdStateChanged requestCode : " + requestCode);
	
	}

	public void adViewDidCacheAd (string requestCode) {
		int rc = Convert.ToInt32 (requestCode);
		if (rc == 1) {

			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Interstitial", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
			FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialDelivered, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);
		
			// Clearing the failed flag lets callers that checked InterstitialFailedToCache see the
			// later success.
			isInterstitialFailedToCache = false;
			isInterstitialCached = true;
		} else if (rc == 2){
			// The reward video branch logs the same delivered event under a "VMAX-Reward Video"
			// attribute.
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Reward Video", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
			FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialDelivered, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);

			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoFailedToCache= false;
			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoDownloaded = true;
		}
		DebugUtility.Log("adViewDidCacheAd requestCode" + requestCode);
	}
	public void adViewDidLoadAd (string requestCode) {
		DebugUtility.Log("adViewDidLoadAd requestCode : " + requestCode);
	}
	/// <summary>
	/// Has the same effect on the flags as didFailedToLoadAd.
	/// </summary>
	public void didFailedToCacheAd(string requestCode) {
		int rc = Convert.ToInt32 (requestCode);
		if (rc == 1) {
			isInterstitialFailedToCache = true;
			isInterstitialCached = false;
		} else if (rc == 2) {
			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoDownloaded = false;
			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoFailedToCache= true;
		}
	}

	public void didInteractWithAd(string requestCode) {
		DebugUtility.Log ("didInteractWithAd");
		int rc = Convert.ToInt32 (requestCode);
		if (rc == 1) {
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Interstitial", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
			FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialClicked, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);
		} else if (rc == 2) {
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Reward Video", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
			FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialClicked, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);
		}
	}
	public void willDismissAd(string requestCode) {
		// The stored callback is this interstitial's, so only its request code fires it.
		if( m_Callback != null && Convert.ToInt32 (requestCode) == 1) {
			m_Callback(true);
		}
	
		int rc = Convert.ToInt32 (requestCode);
		if (rc == 1) {
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Interstitial", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
			FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialShowed, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);
		
			// The shown ad is used up, so the flag is cleared and a new one requested; the failed
			// flag stays as it was until that request answers.
			isInterstitialCached = false;
			cacheAD ();
		} else if (rc == 2){
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
			FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Reward Video", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
			FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEAdInterstitialShowed, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);

			// showVideoAd muted all audio before playing, so dismissal restores it here.
			SoundManager.SharedInstance().unmuteAllAudio();
			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoDownloaded = false;
			// Requests the next reward video right after this one closes.
			RewardVideoAds.SharedInstance().m_VMAX_ANDROID.cacheVideoAd ();
		}
		DebugUtility.Log("willDismissAd" + requestCode);
	}
	public void willLeaveApp(string requestCode) {
		DebugUtility.Log ("willLeaveApp");
	}
	public void willPresentAd(string requestCode) {
		DebugUtility.Log ("willPresentAd");
	}

	
}
