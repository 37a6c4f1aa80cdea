using UnityEngine;

public class AssetDownloadUI : UserInterface
{

	private enum AlertReasons
	{
		eDownloadProgress,
		eNoNetwork,
	}

	public UISprite m_fillSprite;
	public UILabel m_downloadPercentageLabel;

	LocationIds mLocationId;
	
	// Hide the Download button and show spinner while Downloading the assets.
	public GameObject mActivityIndicator;
	public GameObject mDownloadButton;

    public UILabel m_title;
    public UILabel m_description;
    public UILabel dataUsageLabel;

    bool isDownloading = false;

    /// <summary>
    /// Fallback total in MB, replaced by the bundle size in setDetails and again when the download
    /// starts.
    /// </summary>
    float totalData = 5.4f;
	
	// Update the percentage and fillAmount for the current download
	void UpdateFillAmount (float fillAmt)
	{
		try
		{
			// Progress callbacks can arrive after the popup is destroyed, so the label updates are
			// guarded and any exception is swallowed.
			if(base.gameObject != null)
			{
				// fillAmt is a fraction in 0..1; for 0.5 with totalData 5.4 the labels read "50%"
				// and "2.70 MB/5.40 MB".
				string strPercentage = string.Format ("{0:0}", fillAmt * 100);
                string currentDataUsage = string.Format("{0:0.00}",fillAmt*totalData);
				m_downloadPercentageLabel.text = strPercentage + "%";
                dataUsageLabel.text = currentDataUsage + " MB/" + string.Format("{0:0.00}", totalData) + " MB";
				m_fillSprite.fillAmount = fillAmt;
			}
		}
		catch
		{

		}
	}

    // Change pop-up size of UI based on device type.
    public override void changePopUpSize()
    {
        // Pop-up should show same size on IPhone and Tablets.
        if (UserInterfaceMangement.Instance().ISPHONE)
        {
            m_popUpSize = new Vector3(0.714f, 0.4f, 0.8f);
        }
        else
        {
            m_popUpSize = new Vector3(0.64f, 0.4f, 0.8f);
        }
    }
	
	// Called while pushing UI  to set parameters with data
	public override void setDetails (object details)
	{
		// No reload is requested unless the download later completes successfully.
		m_uiData = false;
		if(details != null)
		{
			// details must be a boxed LocationIds; any other type throws here.
			mLocationId = (LocationIds)details;
            // Total data to be downloaded from server for a given locationID.
            totalData = AssetBundleManager.SharedInstance().getAssetBundleSize(mLocationId);

            // Only eLocation2 and eLocation3 have texts; any other location keeps the labels as
            // they are in the prefab.
            if (mLocationId == LocationIds.eLocation2)
            {
                m_title.text = GameConfigManager.SharedInstance().getLocalizedString("download_asset_croatia_title");
                m_description.text = GameConfigManager.SharedInstance().getLocalizedString("download_asset_croatia_desc");
                dataUsageLabel.text = string.Format("{0:0.00}", totalData) + " MB";
            }
            else if (mLocationId == LocationIds.eLocation3)
            {
                m_title.text = GameConfigManager.SharedInstance().getLocalizedString("download_asset_theater_title");
                m_description.text = GameConfigManager.SharedInstance().getLocalizedString("download_asset_theater_desc");
                dataUsageLabel.text = string.Format("{0:0.00}", totalData) + " MB";
            }
		}
	}



    // Handle Close request i.e. either by clicking close button or while pressing Back button on device.
    // While a download is in progress, ask for confirmation before closing.
    public override void closeAction()
    {
        // Closing is deferred to the confirmation alert; postPopUpClose performs the actual close
        // once the player answers yes.
        if (isDownloading)
        {
            SimpleAlert.AlertDetails alertDetails = new SimpleAlert.AlertDetails(GameConfigManager.SharedInstance().getLocalizedString("asset_download_progress_title"),
                                                                                             GameConfigManager.SharedInstance().getLocalizedString("asset_download_progress_desc"),
                                                                                             AlertReasons.eDownloadProgress,
                                                                                             true,
                                                                                             false,
                                                                                             GameConfigManager.SharedInstance().getLocalizedString("yes"));

            UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.SimpleAlert, UserInterfaceMangement.FlowDirection.Forward, alertDetails, true);
        }
        else
        {
            base.closeAction();
        }
    }
    

	//Toggle to show/hide UI elements respectively while downloading scenario.
    // Download completed. Set UIData to relaod 2D map.
	void DownloadCompleted(bool val)
	{
		// Cleared first so that a failed or finished download lets the next close request go
		// straight through instead of asking again.
		isDownloading =false;
		try
		{
			if(base.gameObject != null)
			{
				mActivityIndicator.SetActive(false);
                mDownloadButton.SetActive(true);
                
                if (val)
                {
                    string urlForCroatia = GameConfigManager.SharedInstance().getURLForCroatia();
                    string urlForTheatre = GameConfigManager.SharedInstance().getURLForTheatre();

                    if (AssetBundleManager.SharedInstance().checkIfAssetAvailable(urlForCroatia))
                    {
                    }
                    if (AssetBundleManager.SharedInstance().checkIfAssetAvailable(urlForTheatre))
                    {
                    }

                    // Setting m_uiData before closing is what tells the previous screen to reload
                    // the 2D map; setDetails resets it to false on every open.
                    m_uiData = true;
                    base.closeAction();
                }
                else
                {
                    // Progress is reset to 0 on failure so the next attempt starts from an empty
                    // bar.
                    UpdateFillAmount(0);
                    SimpleAlert.AlertDetails alertDetails = new SimpleAlert.AlertDetails(GameConfigManager.SharedInstance().getLocalizedString("connection_error_asset_title"),
                                                                                         GameConfigManager.SharedInstance().getLocalizedString("connection_error_asset_desc"),
                                                                                         AlertReasons.eNoNetwork,
                                                                                         true,
                                                                                         false,
                                                                                         GameConfigManager.SharedInstance().getLocalizedString("ok"));

                    UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.SimpleAlert, UserInterfaceMangement.FlowDirection.Forward, alertDetails, true);
                }
                
			}
		}
		catch
		{
			
		}
	}

    // Handle popUp close
    // If the download is cancelled in the middle, then reset the asset bundle manager.
	public override void postPopUpClose (MenuManager.MenuStates state, object data)
	{
        if (state == MenuManager.MenuStates.SimpleAlert && data != null)
        {
            SimpleAlert.AlertResponse mResponse = null;

            try
            {
                mResponse = (SimpleAlert.AlertResponse)data;
            }
            catch
            {
            }
            // The cast to AlertReasons is reached only for a SimpleAlert response; the eNoNetwork
            // alert falls through here and leaves the popup open so the player can retry.
            if (mResponse != null && (AlertReasons)mResponse.REASON == AlertReasons.eDownloadProgress)
            {
                // A yes reply stops the running download before closing, so the progress and
                // completion callbacks are not left pointing at a closed popup.
                bool val = (bool)mResponse.REPLY;
                if (val)
                {
                    AssetBundleManager.SharedInstance().StopDownloadInProgress();
                    isDownloading = false;
                    mActivityIndicator.SetActive(false);
                    mDownloadButton.SetActive(true);
                    base.closeAction();
                }
            }
        }
	}

	// Called when the object is enabled.
	public void OnEnable()
	{

	}

    // On Download date button click, start downloading assets depending on the location ID.
	public void OnDownLoadButtonClick()
	{
        // Set before the download starts so a close during the download asks for confirmation.
        isDownloading = true;
		string urlForCroatia = GameConfigManager.SharedInstance().getURLForCroatia();
		string urlForTheatre = GameConfigManager.SharedInstance().getURLForTheatre();

        
        // Called while totalData still holds the size from setDetails, so the bar and labels start
        // at zero.
        UpdateFillAmount (0);
		
		totalData = AssetBundleManager.SharedInstance().getAssetBundleSize(mLocationId); // get the current size. 
        // Bundle size is only used to scale the data-used label, so a zero or negative size is
        // shown as 1 MB total instead of 0 MB, e.g. half done reads "0.50 MB/1.00 MB".
        totalData = totalData <= 0 ? 1 : totalData; // prevent division by 0.
		mActivityIndicator.SetActive(true);
		mDownloadButton.SetActive(false);
		
		// On button click play sound.
		SoundManager.SharedInstance().playSFX(AudioClips.eClickSound,false ,0f);
		
		// Download for the selected location
		switch (mLocationId)
		{
		    case LocationIds.eLocation2:
			    AssetBundleManager.SharedInstance().downloadAssetBundles(urlForCroatia, UpdateFillAmount, DownloadCompleted);
			    break;
		
		    case LocationIds.eLocation3:
			    AssetBundleManager.SharedInstance().downloadAssetBundles(urlForTheatre, UpdateFillAmount, DownloadCompleted);
			    break;
		}
		
	}
}
