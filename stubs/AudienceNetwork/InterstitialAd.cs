// Stand-in for the Audience Network SDK's interstitial ad: plain, fills while the network is reachable; the viewer's taps are static calls.
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void InterstitialAdCallback();
	public delegate void InterstitialAdErrorCallback(string error);

	public class InterstitialAd
	{
		public InterstitialAdCallback InterstitialAdDidLoad;
		public InterstitialAdErrorCallback InterstitialAdDidFailWithError;
		public InterstitialAdCallback InterstitialAdDidClick;
		public InterstitialAdCallback InterstitialAdDidClose;

		static InterstitialAd m_shownAd = null;
		string m_placementId;
		GameObject m_gameObject;
		bool m_loaded = false;
		bool m_disposed = false;

		public InterstitialAd(string placementId)
		{
			m_placementId = placementId;
		}

		public void Register(GameObject gameObject)
		{
			m_gameObject = gameObject;
		}

		public void LoadAd()
		{
			StandIn.Later(delegate()
			{
				if (m_disposed)
				{
					return;
				}
				// In this stub, fill depends only on reachability, so every load while online
				// succeeds. The real Audience Network load can still fail with no fill.
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					m_loaded = true;
					if (InterstitialAdDidLoad != null)
					{
						InterstitialAdDidLoad();
					}
				}
				else if (InterstitialAdDidFailWithError != null)
				{
					InterstitialAdDidFailWithError("No fill: network not reachable");
				}
			});
		}

		public bool Show()
		{
			if (m_disposed || !m_loaded)
			{
				return false;
			}
			m_loaded = false;
			m_shownAd = this;
			return true;
		}

		public void Dispose()
		{
			m_disposed = true;
			m_loaded = false;
			if (m_shownAd == this)
			{
				m_shownAd = null;
			}
		}

		// Stand-in call: the viewer taps the shown ad.
		public static void ViewerClick()
		{
			InterstitialAd ad = m_shownAd;
			if (ad != null)
			{
				StandIn.Later(delegate()
				{
					if (!ad.m_disposed && ad.InterstitialAdDidClick != null)
					{
						ad.InterstitialAdDidClick();
					}
				});
			}
		}

		// Stand-in call: the viewer closes the shown ad.
		public static void ViewerClose()
		{
			InterstitialAd ad = m_shownAd;
			m_shownAd = null;
			if (ad != null)
			{
				StandIn.Later(delegate()
				{
					if (!ad.m_disposed && ad.InterstitialAdDidClose != null)
					{
						ad.InterstitialAdDidClose();
					}
				});
			}
		}
	}
}
