using UnityEngine;
using System;

#if UNITY_ANDROID

public class WalletElement : MonoBehaviour {

	AndroidJavaObject  aObj;
	string walletElement;
	public WalletElement(string walletElement){
		aObj = new AndroidJavaObject("com.vmax.unity.plugin.android.WalletElementPlugin", walletElement);
		this.walletElement = walletElement;
	}

	public void setWalletListener(){
		aObj.Call("setWalletListener");
	}

	public void setCallbackHandlerName(string callbackHandlerName){
		aObj.Call("setCallbackHandlerName", new object[]{callbackHandlerName});
	}

	public void getTotalVirtualCurrency(){
		aObj.Call("getTotalVirtualCurrency");
	}

	public void awardVirtualCurrency(string currency){
		aObj.Call("awardVirtualCurrency", new object[]{currency});
	}

	public void spendVirtualCurrency(string currency){
		aObj.Call("spendVirtualCurrency", new object[]{currency});
	}

	public void setCurrencyIcon(string drawableIconName){
		aObj.Call("setCurrencyIcon", new object[]{drawableIconName});
	}
}

public class RewardVideo : MonoBehaviour {
	AndroidJavaObject  aObj;

	public RewardVideo(string walletElementName){
		aObj = new AndroidJavaObject("com.vmax.unity.plugin.android.RewardVideoPlugin", walletElementName);
	}

	public void setDelegate(){
		aObj.Call("setDelegate");
	}

	public void setCallbackHandlerName(string callbackHandlerName){
		aObj.Call("setCallbackHandlerName", new object[]{callbackHandlerName});
	}

	public void setPrePopupEnabled(bool enabled){
		aObj.Call("setPrePopupEnabled", new object[]{enabled});
	}
	public void setPostPopupEnabled(bool enabled){
		aObj.Call("setPostPopupEnabled", new object[]{enabled});
	}
	public void setNoFillPopupEnabled(bool enabled){
		aObj.Call("setNoFillPopupEnabled", new object[]{enabled});
	}
	public void setImpressionCapPopupEnabled(bool enabled){
		aObj.Call("setImpressionCapPopupEnabled", new object[]{enabled});
	}
	public void setAdInterruptedPopup(bool enabled){
		aObj.Call("setAdInterruptedPopup", new object[]{enabled});
	}

}

public class Offerwall : MonoBehaviour {
	
	AndroidJavaObject  aObj;

	public Offerwall(string walletElementName){
		aObj = new AndroidJavaObject("com.vmax.unity.plugin.android.OfferwallPlugin", walletElementName);
	}
}


public class AndroidVMAXUnityRewardVideo : MonoBehaviour {
	WalletElement walletElement;

	string walletElementName = "Gold Coins";

	private VMAXPlugin vmaxPlugin;

	private bool m_RewardVideoCached;
	private bool m_RewardVideoFailedToCache;

	#region Callbacks
	private Action<bool> m_Callback;
	#endregion

	public bool isRewardVideoDownloaded {
		get {
			return m_RewardVideoCached;
		}
		set {
			m_RewardVideoCached = value;
		}
	}

	public bool isRewardVideoFailedToCache {
		get {
			return m_RewardVideoFailedToCache;
		}
		set {
			m_RewardVideoFailedToCache = value;
		}
	}

	void Start() {
		DontDestroyOnLoad(gameObject);
		InitializeVservAd();
	}

	void InitializeVservAd() {
		VMAXPlugin.initVmaxSdk();

		walletElement = new WalletElement(this.walletElementName);
		walletElement.setCallbackHandlerName(gameObject.name);
		walletElement.setWalletListener();
		walletElement.setCurrencyIcon("coin");

		RewardVideo rewardVideo = new RewardVideo(walletElementName);
		rewardVideo.setDelegate();
		rewardVideo.setCallbackHandlerName(gameObject.name);
		rewardVideo.setAdInterruptedPopup(true);
		rewardVideo.setPostPopupEnabled(false);
		rewardVideo.setPrePopupEnabled(false);

		vmaxPlugin = new VMAXPlugin("YOUR_REWARD_VIDEO_ADSPOT_ID", VMAXPlugin.UX_INTERSTITIAL, false);
		vmaxPlugin.setAppOrientation(VMAXPlugin.ORIENTATION_AUTO);
		vmaxPlugin.setCallbackHandlerName(gameObject.name);
		vmaxPlugin.setRequestCode (2);

		vmaxPlugin.setAdListener();
		vmaxPlugin.initRewardedVideo(walletElementName);

		cacheVideoAd ();

	}

	public void cacheVideoAd(){

		FlurryManager.SharedInstance ().m_FlurryAttributeDict.Clear ();
		FlurryManager.SharedInstance ().m_FlurryAttributeDict.Add ("VMAX-Reward Video", "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
		FlurryManager.SharedInstance ().LogEventWithParameter (FlurryEventType.FlurryEventWithParameter , FlurryEvent.kFEAdInterstitialRequests, FlurryManager.SharedInstance ().m_FlurryAttributeDict, false);
		
		vmaxPlugin.cacheAd();
	}

	public void showVideoAd(Action<bool> inCallback) {
		if(inCallback != null) {
			m_Callback = inCallback;
		}
		SoundManager.SharedInstance().muteAllAudio();

		vmaxPlugin.showAd();
	}



	void OnApplicationQuit()
	{
		Debug.Log("Video OnApplicationQuit");
		vmaxPlugin.onDestroy();
	}

	public void onUpdateVirtualCurrency (string virtualCurrency){
		Debug.Log("Video onUpdateVirtualCurrency Called : " + virtualCurrency);
	}

	public void onUpdateFailedVirtualCurrency (string errormsg){
		Debug.Log("Video onUpdateFailedVirtualCurrency Called : " + errormsg);
	}

	public void onRewardVideoPlaybackError (string error){
		RewardVideoAds.SharedInstance ().onRewardVideoPlaybackError();
		if(m_Callback != null) {
			m_Callback(false);
		}
		Debug.Log("Video onRewardVideoPlaybackError : " + error);

		RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoDownloaded = false;
		RewardVideoAds.SharedInstance().m_VMAX_ANDROID.isRewardVideoFailedToCache= true;
	}

	public void onRewardVideoInterrupted (string message){
		RewardVideoAds.SharedInstance ().onRewardVideoInterrupted();
		if(m_Callback != null) {
			m_Callback(false);
		}
		Debug.Log("Video onRewardVideoInterrupted : " + message);
	}

	public void onRewardVideoCompleted (string reward){
		RewardVideoAds.SharedInstance ().onRewardVideoCompleted();
		if(m_Callback != null) {
			m_Callback(true);
		}
		Debug.Log("Video onRewardVideoCompleted : " + reward);
	}
}
#endif
