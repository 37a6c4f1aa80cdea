// Stand-in for the VMAX ads SDK's Unity plugin: plain, caches while the network is reachable and answers the handler object by message on a later frame; the viewer's taps are static calls.
using UnityEngine;

public class VMAXPlugin
{
	public const int UX_INTERSTITIAL = 1;
	public const int ORIENTATION_AUTO = 0;
	const int m_rewardAmount = 10;

	static VMAXPlugin m_shownAd = null;
	string m_handlerName;
	int m_requestCode = 0;
	string m_walletName = null;
	bool m_cached = false;
	bool m_destroyed = false;

	public static void initVmaxSdk()
	{
	}

	public VMAXPlugin(string adspotId, int uxType, bool unused)
	{
	}

	public void setAppOrientation(int orientation)
	{
	}

	public void setCallbackHandlerName(string handlerName)
	{
		m_handlerName = handlerName;
	}

	public void setRequestCode(int requestCode)
	{
		m_requestCode = requestCode;
	}

	public void setAdListener()
	{
	}

	public void initRewardedVideo(string walletName)
	{
		m_walletName = walletName;
	}

	public void cacheAd()
	{
		StandIn.Later(delegate()
		{
			if (m_destroyed)
			{
				return;
			}
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				m_cached = true;
				send("adViewDidCacheAd", m_requestCode.ToString());
			}
			else
			{
				send("didFailedToLoadAd", m_requestCode.ToString());
			}
		});
	}

	public void cacheAdWithOrientation(int orientation)
	{
		cacheAd();
	}

	public void showAd()
	{
		if (m_destroyed || !m_cached)
		{
			return;
		}
		m_cached = false;
		m_shownAd = this;
		later("willPresentAd", m_requestCode.ToString());
	}

	public void onDestroy()
	{
		m_destroyed = true;
		m_cached = false;
		if (m_shownAd == this)
		{
			m_shownAd = null;
		}
	}

	// Stand-in call: the viewer taps the shown ad.
	public static void ViewerClick()
	{
		if (m_shownAd != null)
		{
			m_shownAd.later("didInteractWithAd", m_shownAd.m_requestCode.ToString());
		}
	}

	// Stand-in call: the viewer closes the shown ad, which is then used up.
	public static void ViewerClose()
	{
		VMAXPlugin ad = m_shownAd;
		m_shownAd = null;
		if (ad != null)
		{
			ad.later("willDismissAd", ad.m_requestCode.ToString());
		}
	}

	// Stand-in call: the viewer watches the shown reward video to the end.
	public static void ViewerWatchedToEnd()
	{
		if (m_shownAd != null && m_shownAd.m_walletName != null)
		{
			m_shownAd.later("onRewardVideoCompleted", m_rewardAmount.ToString());
		}
	}

	// Stand-in call: the viewer stops the shown reward video early.
	public static void ViewerInterrupt()
	{
		if (m_shownAd != null && m_shownAd.m_walletName != null)
		{
			m_shownAd.later("onRewardVideoInterrupted", "Reward video interrupted");
		}
	}

	// Stand-in call: the shown reward video fails to play.
	public static void PlaybackError()
	{
		if (m_shownAd != null && m_shownAd.m_walletName != null)
		{
			m_shownAd.later("onRewardVideoPlaybackError", "Reward video playback error");
		}
	}

	void later(string method, string arg)
	{
		StandIn.Later(delegate()
		{
			if (!m_destroyed)
			{
				send(method, arg);
			}
		});
	}

	void send(string method, string arg)
	{
		GameObject handler = GameObject.Find(m_handlerName);
		if (handler != null)
		{
			handler.SendMessage(method, arg);
		}
	}
}
