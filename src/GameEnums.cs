public enum ProductType
{
	eCoin = 0,
	eGoldBar,
	eEnergy
}

public enum LocationIds
{
	eLocation0 = 0,
	eLocation1,
	eLocation2,
	eLocation3
}

public enum GameLocations
{
	eLevelMap = 0,
	eStore
}

// Unlock type 0 is bought with coins, 1 comes with level progress (2 and above are given otherwise).
public enum CollectableUnlockType
{
	eByCoins = 0,
	eByLevel = 1
}

public enum AudioClips
{
	eClickSound = 0
}

public enum FlurryEventType
{
	FlurryEventWithParameter = 0
}

public enum FlurryEvent
{
	kFEAdInterstitialRequests = 0,
	kFEAdInterstitialDelivered,
	kFEAdInterstitialClicked,
	kFEAdInterstitialShowed,
	kFEAssetDownload,
	kFEInAppSources,
	kFEInAppCashSource,
	kFEEnergySource
}
