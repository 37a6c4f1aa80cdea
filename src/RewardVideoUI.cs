/*
 * A reward-claim popup. setDetails picks the reward type and amount, and updateScreenValues shows
 * the matching panel and sprites. A claim, started by the claim button or by closeAction, passes
 * the amount to RewardCoinHandler.linearAnimation along with a per-type label increment callback
 * and addCoinToUser, which credits the saved balance and closes the popup. isAnimationRunning is
 * set while that runs, so a repeated close does not start a second claim. OnEnable seeds the three
 * balance labels that the increment callbacks count up from.
 */
using System;
using System.Collections;
using UnityEngine;

public class RewardVideoUI : UserInterface
{
	public UILabel m_title = null;
	public UILabel m_description = null;
	public UILabel m_count = null;
	public GameObject m_OfferCoinSprite = null;
	public GameObject m_OfferGemSprite = null;
	public GameObject m_OfferEnergySprite = null;
	public UILabel m_cashbalance = null;
	public UILabel m_gemBalance = null;
	public UILabel m_energyBalance = null;
	public RewardCoinHandler m_rewardHandler = null;
	/// <summary>
	/// Holds the reward amount for every product type, not just coins.
	/// </summary>
	private int m_offerCoinCount = 0;
	private bool isAnimationRunning = false; 

	public GameObject mCoinPanel;
	public GameObject mGemPanel;
	public GameObject mEnergyPanel;

	public UISprite m_CoinIcon;

	private ProductType mPtype;

	/// <summary>
	/// Any type other than eCoin or eGoldBar gets the energy layout.
	/// </summary>
	private void updateScreenValues()
	{
		if (mPtype == ProductType.eCoin)
		{
			m_OfferCoinSprite.SetActive(true);
			mCoinPanel.SetActive(true);
			mGemPanel.SetActive(false);
			m_OfferGemSprite.SetActive(false);
			mEnergyPanel.SetActive(false);
			m_OfferEnergySprite.SetActive(false);
		}
		else if(mPtype == ProductType.eGoldBar)
		{
			m_OfferGemSprite.SetActive(true);
			m_OfferCoinSprite.SetActive(false);
			m_CoinIcon.spriteName="gem";
			mCoinPanel.SetActive(false);
			mGemPanel.SetActive(true);
			mEnergyPanel.SetActive(false);
			m_OfferEnergySprite.SetActive(false);
		}
		else
		{
			m_OfferGemSprite.SetActive(false);
			m_OfferCoinSprite.SetActive(false);
			m_OfferEnergySprite.SetActive(true);
			m_CoinIcon.spriteName="energy_icon";
			mEnergyPanel.SetActive(true);
			mCoinPanel.SetActive(false);
			mGemPanel.SetActive(false);
		}
	}
	
	public override void changePopUpSize()
	{
		if (UserInterfaceMangement.Instance().ISPHONE)
		{
			//portrait
			m_popUpSize = new Vector3(0.714f, 0.55f, 0.8f);
		}
		else
		{
			m_popUpSize = new Vector3(0.64f, 0.61f, 0.8f);
		}
	}

	/// <summary>
	/// Only the coin branch checks for a positive amount. Energy is read, cast to int, and then
	/// added to.
	/// </summary>
	private void addCoinToUser()
	{
		if(mPtype == ProductType.eCoin)
		{
			if (m_offerCoinCount > 0)
			{
				UserConfigManager.SharedInstance().setUserCashBalance((UserConfigManager.SharedInstance().getUserCashBalance())+m_offerCoinCount);
			}
		}
		else if(mPtype == ProductType.eGoldBar)
		{
			UserConfigManager.SharedInstance().setUserGoldBarBalance((UserConfigManager.SharedInstance().getUserGoldBarBalance())+m_offerCoinCount);
		}
		else
		{
			UserConfigManager.SharedInstance().setCurrentEnergyCountException((int)UserConfigManager.SharedInstance().getCurrentEnergyCount()+m_offerCoinCount,false);
		}

	    isAnimationRunning = false; 
		// Calls the base close directly, because this class's closeAction override would start
		// another claim instead of closing.
		base.closeAction();
	}

	private void eachCoinAnim()
	{

		// Parses the label as UInt64, so the label must hold a non-negative integer string, for
		// example "120" becomes "121". Non-numeric text makes Convert throw.
		m_cashbalance.text = ((Convert.ToUInt64(m_cashbalance.text)) + 1).ToString();

	}

	/// <summary>
	/// Closing the popup claims the reward instead. Once a claim has started, further close
	/// requests are ignored until addCoinToUser clears the flag.
	/// </summary>
	public override void closeAction()
	{
		if (!isAnimationRunning)
		{
			onClaimButtonClick();
		}
	}

	void redeemCallback(ServerResponse res)
	{
		if (res.m_status == eResponseStatus.Success)
		{ 
        }
	}
	
	private void eachGoldBarAnim()
	{
		
		m_gemBalance.text = ((Convert.ToUInt64(m_gemBalance.text)) + 1).ToString();
		
	}
	
	private void eachEnergyAnim()
	{
		
		m_energyBalance.text = ((Convert.ToUInt64(m_energyBalance.text)) + 1).ToString();
		
	}

	public void onClaimButtonClick()
	{
		vidoeCallback(true);
		
		// After the claim starts, both version-upgrade reward keys are deleted, but only when the
		// count key exists.
		if (PreferenceManager.SharedReference().isPreferenceAvailable(PreferenceKeys.kPrefKeyVersionUpgradeRewardCount) == true)
		{
			PreferenceManager.SharedReference().deleteKeyInPreference(PreferenceKeys.kPrefKeyVersionUpgradeRewardType);
			PreferenceManager.SharedReference().deleteKeyInPreference(PreferenceKeys.kPrefKeyVersionUpgradeRewardCount);
		}
	}
	
	private void vidoeCallback(bool val)
	{
		// A false value does nothing.
		if (val == true)
		{
			// Set for every product type, so no popup can be closed while its count-up runs.
			isAnimationRunning = true; 
			if (mPtype == ProductType.eCoin)
			{
				m_rewardHandler.linearAnimation(m_offerCoinCount ,addCoinToUser,eachCoinAnim,ProductType.eCoin);
				
				// For example, 50 coins at level 7 stores "Reward Video_50" and "Level_007", since
				// the level is padded to three digits.
				FlurryManager.SharedInstance().FlurryDict["iap_source"]="Reward Video_"+m_offerCoinCount;
				FlurryManager.SharedInstance().FlurryDict["iap_source_val"]="Level_"+GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000");
				FlurryManager.SharedInstance().LogEvent(FlurryEventType.FlurryEventWithParameter,FlurryEvent.kFEInAppSources, false);
			}
			else if(mPtype == ProductType.eGoldBar)
			{
				m_rewardHandler.linearAnimation(m_offerCoinCount ,addCoinToUser,eachGoldBarAnim,ProductType.eGoldBar);
				
				// Cleared first so the event carries only this single pair.
				FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
				FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("Reward Video_"+m_offerCoinCount.ToString(),"Level_"+GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
				FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter,FlurryEvent.kFEInAppCashSource, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
			}
			else
			{
				m_rewardHandler.linearAnimation(m_offerCoinCount ,addCoinToUser,eachEnergyAnim,ProductType.eEnergy);
				
				FlurryManager.SharedInstance().m_FlurryAttributeDict.Clear();
				FlurryManager.SharedInstance().m_FlurryAttributeDict.Add("Reward Video_Energy_"+m_offerCoinCount.ToString(),"Level_"+GamePlayer.SharedInstance().CurrentLevelNumber.ToString("000"));
				FlurryManager.SharedInstance().LogEventWithParameter(FlurryEventType.FlurryEventWithParameter,FlurryEvent.kFEEnergySource, FlurryManager.SharedInstance().m_FlurryAttributeDict, false);
			}
			
		}
		else
		{
		}
	}

	/// <summary>
	/// Hides the close button and loads the saved balances as text, since the increment callbacks
	/// parse these labels.
	/// </summary>
	public void OnEnable()
	{
		m_closeButton.SetActive(false);
		m_cashbalance.text = UserConfigManager.SharedInstance().getUserCashBalance().ToString();
		m_gemBalance.text  = UserConfigManager.SharedInstance().getUserGoldBarBalance().ToString();
		m_energyBalance.text = UserConfigManager.SharedInstance().getCurrentEnergyCount().ToString();
	}

	/// <summary>
	/// Null is ignored. A bare ProductType takes its amount from AdManager and fixed localization
	/// keys. Any other object is cast to Hashtable, which throws for non-Hashtable input.
	/// </summary>
	public override void setDetails(object details)
	{
		if (details != null)
		{
			Type detailsType = details.GetType();
			if (detailsType == typeof(ProductType))
			{
				mPtype = (ProductType)details;
				m_title.text = GameConfigManager.SharedInstance().getLocalizedString("reward_collect_title");
				m_description.text = GameConfigManager.SharedInstance().getLocalizedString("collect_reward_desc");
				
				m_count.text = AdManager.SharedInstance().getRewardCount(mPtype).ToString();
				// getRewardCount is called a second time here rather than parsing m_count.text.
				m_offerCoinCount = AdManager.SharedInstance().getRewardCount(mPtype);
				updateScreenValues();
			}
			else
			{
				Hashtable res_details = (Hashtable)details;
				// The unboxing cast needs "product_type" stored as a boxed int. A long or string
				// would throw InvalidCastException.
				mPtype = (ProductType)(int)res_details["product_type"];
				m_count.text = Convert.ToInt32(res_details["count"]).ToString();
				// Convert.ToInt32 accepts any convertible count, for example the string "25" gives
				// 25.
				m_offerCoinCount = Convert.ToInt32(res_details["count"]);
				m_title.text = GameConfigManager.SharedInstance().getLocalizedString(res_details["title"].ToString());
				m_description.text = GameConfigManager.SharedInstance().getLocalizedString(res_details["description"].ToString());
				
				updateScreenValues();
			}
		}
	}
	
}
