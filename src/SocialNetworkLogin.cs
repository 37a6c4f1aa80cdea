/*
 * Popup that lets the player sign in with Facebook or Google Play and grants a one-time Facebook
 * coin reward. The Facebook button opens the FacebookConnect screen. When that screen closes,
 * postPopUpClose checks the session and the reward settings and may show a reward alert. The
 * alert's reply comes back through postPopUpClose to facebookRewardCallBack, which pays the coins
 * and closes the popup. For Google, the button starts the login, and Update polls every frame and
 * closes the popup once the session is valid.
 */
using UnityEngine;
using System.Collections;

public class SocialNetworkLogin : UserInterface
{
    /// <summary>
    /// Tags the reward alert so its reply can be recognised when SimpleImageAlert closes.
    /// </summary>
    public enum AlertReasons
    {
        eFbReward
    }

	public UILabel m_messagelabel;
	public UILabel m_title;

	public override void postPopUpClose(MenuManager.MenuStates state, object data)
	{
		// Colliders are re-enabled after any child popup closes, whatever its outcome.
		gameObject.GetComponent<EnableAllBoxColliderForButton>().EnableAllColliders();
		
		if (state == MenuManager.MenuStates.FacebookConnect)
		{
			// With no valid session nothing else happens, so the popup stays open for another try.
			if (FacebookInterface.SharedInstance().isSessionValid())
			{
                if (GameConfigManager.SharedInstance().facebookRewardCoinCount() > 0)
                {
                    // The flag defaults to false, so the reward is offered until
                    // facebookRewardCallBack stores true after an accepted alert.
                    bool fbRewardSent = PreferenceManager.SharedReference().getPreference<bool>(PreferenceKeys.kPrefKeyFbLoginBonus, false);

                    if (fbRewardSent == false)
                    {
                        string rewardDesc = GameConfigManager.SharedInstance().getLocalizedString("fb_reward_desc");
                        string rewardTitle = GameConfigManager.SharedInstance().getLocalizedString("fb_reward_title");
                        string rewardType = "coin";
                        string rewardBtn = "OK";
                        int rewardCount = GameConfigManager.SharedInstance().facebookRewardCoinCount();

                        SimpleAlert.AlertDetails alert = new SimpleAlert.AlertDetails(rewardDesc, AlertReasons.eFbReward, true, false, rewardTitle, rewardType, rewardCount, rewardBtn);
                        UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.SimpleImageAlert, UserInterfaceMangement.FlowDirection.Forward, alert);
                    }
                    else
                    {
                        closeAction();
                    }
                }
                else
                {
                    closeAction();
                }
			}
		}

        else if (state == MenuManager.MenuStates.SimpleImageAlert && data != null)
        {
            SimpleAlert.AlertResponse responce = (SimpleAlert.AlertResponse)data;

            // REASON is cast back to AlertReasons to match the eFbReward tag passed in the alert
            // details.
            if ((AlertReasons)responce.REASON == AlertReasons.eFbReward)
            {
                this.facebookRewardCallBack((bool)responce.REPLY);
            }
        }
	}

    private void facebookRewardCallBack(bool value)
    {
        if (value)
        {
            int rewardCoinCount = GameConfigManager.SharedInstance().facebookRewardCoinCount();
            // Negative counts are clamped, so a configured -5 pays 0 coins.
            rewardCoinCount = rewardCoinCount > 0 ? rewardCoinCount : 0;

            // A reward of 100 at level 7 logs "FB Login Bonus_100" and "Level_007".
            FlurryManager.SharedInstance().FlurryDict["iap_source"] = "FB Login Bonus_" + rewardCoinCount;
            FlurryManager.SharedInstance().FlurryDict["iap_source_val"] = "Level_" + GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000");
            FlurryManager.SharedInstance().LogEvent(FlurryEventType.FlurryEventWithParameter, FlurryEvent.kFEInAppSources, false);

            PreferenceManager.SharedReference().setPreference<bool>(PreferenceKeys.kPrefKeyFbLoginBonus, true);
            UserConfigManager.SharedInstance().setUserCashBalance(UserConfigManager.SharedInstance().getUserCashBalance() + rewardCoinCount);
        }

        // The popup closes whether or not the reward was accepted; a declined reward leaves the
        // flag false, so it is offered again later.
        closeAction();
    }

	public void OnFacebookButtonClick()
	{
		SoundManager.SharedInstance().playSFX(AudioClips.eClickSound, false);
		UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.FacebookConnect, UserInterfaceMangement.FlowDirection.Forward, null);
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// This also closes the popup at once if the player is already signed in when it opens.
		if (GameCenter.SharedInstance().isGooglePlaySessionValid())
		{
			closeAction();
		}
	}

	public void OnGoogleButtonClick()
	{
		SoundManager.SharedInstance().playSFX(AudioClips.eClickSound, false);
		GameCenter.SharedInstance().LoginGooglePlay();
	}

	public override void setDetails (object details)
	{
		if (details != null)
		{
			// A missing "title" or "description" key makes ToString throw a
			// NullReferenceException.
			Hashtable table = (Hashtable)details;	
			m_title.text = table["title"].ToString();
			m_messagelabel.text = table["description"].ToString();
		}
	}
	
	public override void changePopUpSize()
	{
		// Phones use a wider horizontal scale than other devices.
		if (UserInterfaceMangement.Instance().ISPHONE)
		{
			m_popUpSize = new Vector3(0.714f, 0.3f, 0.8f);
		} else {
			m_popUpSize = new Vector3(0.64f, 0.3f, 0.8f);
		}
	}
}
