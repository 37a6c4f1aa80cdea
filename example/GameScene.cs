// The host's part: builds the game scene's objects as Unity does when it loads the scene, with serialized fields wired before Awake.
using System;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
	public static GameObject m_ads;
	public static GameObject m_uiRoot;

	public static void Build()
	{
		m_ads = new GameObject("AdsManager");
		m_ads.SetActive(false);
		m_ads.AddComponent<AndroidVMAXInterStitial>();
		m_ads.AddComponent<AndroidVMAXUnityRewardVideo>();
		m_ads.AddComponent<FBInterstitialAds>();
		m_ads.SetActive(true);
		// An object of its own, so the SDK's messages to the ads object reach it only through the video script.
		new GameObject("RewardVideoAds").AddComponent<RewardVideoAds>().m_VMAX_ANDROID = m_ads.GetComponent<AndroidVMAXUnityRewardVideo>();

		new GameObject("NativeAdBanner").AddComponent<AlternateAdDisplay>();
		new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
		new GameObject("Manager").AddComponent<Manager>().m_gamePlay = new GameObject("GamePlay").AddComponent<GamePlay>();

		m_uiRoot = new GameObject("UIRoot");
		m_uiRoot.AddComponent<UserInterfaceMangement>();
		AddScreen<AssetDownloadUI>(MenuManager.MenuStates.AssetDownloadUI);
		AddScreen<BoosterTipsUI>(MenuManager.MenuStates.BoosterTipsUI);
		AddScreen<RewardVideoUI>(MenuManager.MenuStates.RewardVideoUI);
		AddScreen<SocialNetworkLogin>(MenuManager.MenuStates.SocialNetworkLogin).gameObject.AddComponent<EnableAllBoxColliderForButton>();
		AddScreen<SimpleAlert>(MenuManager.MenuStates.SimpleAlert);
		AddScreen<SimpleAlert>(MenuManager.MenuStates.SimpleImageAlert);
		// Screens whose own scripts are not in this project.
		AddScreen<UserInterface>(MenuManager.MenuStates.FacebookConnect);
		AddScreen<UserInterface>(MenuManager.MenuStates.CollectableShare);
		AddScreen<UserInterface>(MenuManager.MenuStates.TransistionPanel);
		MannatEndUI mannatEnd = AddScreen<MannatEndUI>(MenuManager.MenuStates.MannatEndUI);
		mannatEnd.m_gaurav.AddComponent<UITexture>();
		mannatEnd.m_continueButton.AddComponent<UIWidget>();
		mannatEnd.mLocationbackgrounds = new MannatEndUI.BackGroundsClass[Enum.GetValues(typeof(LocationIds)).Length];
		for (int i = 0; i < mannatEnd.mLocationbackgrounds.Length; i++)
		{
			mannatEnd.mLocationbackgrounds[i] = new MannatEndUI.BackGroundsClass();
			Wire(mannatEnd.mLocationbackgrounds[i], mannatEnd.gameObject);
		}
	}

	/// <summary>
	/// An inactive child of the UI root named after its state, its widgets wired.
	/// </summary>
	public static T AddScreen<T>(MenuManager.MenuStates state) where T : Component
	{
		GameObject screen = new GameObject(state.ToString());
		screen.transform.parent = m_uiRoot.transform;
		screen.SetActive(false);
		T component = screen.AddComponent<T>();
		Wire(component, screen);
		return component;
	}

	/// <summary>
	/// Gives each public GameObject or component field a child object of its own, as the scene's
	/// prefab does.
	/// </summary>
	public static void Wire(object target, GameObject owner)
	{
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component)))
			{
				continue;
			}
			GameObject child = new GameObject(field.Name);
			child.transform.parent = owner.transform;
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(target, child);
			}
			else
			{
				field.SetValue(target, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(child, null));
			}
		}
	}
}
