/*
 * Shows one collectable slot. setDetails stores the id and chooses between the buy button and the
 * description for locked items. For unlocked items it loads the image from a cached PNG under
 * persistentDataPath, or downloads it and caches the result. Both the cached and downloaded images
 * end in completionHandler, which sets the texture and hides the spinner. Buying with cash deducts
 * the price, unlocks the id and reruns setDetails, which switches the slot to the unlocked view.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class CollectableImageFetcher : MonoBehaviour 
{
	public UITexture m_Image;

	public GameObject m_activityIndicator;

	public GameObject questionMarkContainer;

	public UILabel m_description;

	public GameObject m_descriptionContainer;

	public GameObject m_buttonContainer;

	public UILabel mCount;

	/// <summary>
	/// Set by setDetails and read by every other method, so setDetails must run before the buttons
	/// or the image loading are used.
	/// </summary>
	int m_id;

	private void setUnlockType()
	{
		if(!CollectablesManager.SharedInstance().isCollectableUnlocked(m_id))
		{
			// Unlock types below 2 show the price count and the buy button, while types 2 and
			// above show only the description.
			if ( System.Convert.ToInt32(CollectablesManager.SharedInstance().collectableValue(m_id, CollectablesManager.CollectableParams.eUnlockType)) < 2  )
			{
				mCount.text = CollectablesManager.SharedInstance().collectableValue(m_id, CollectablesManager.CollectableParams.eCount).ToString();
				m_descriptionContainer.SetActive(false);
				m_buttonContainer.SetActive(true);
			}
			else
			{
				m_buttonContainer.SetActive(false);
				m_descriptionContainer.SetActive(true);
			}
		}
		else
		{
			// Unlocked items hide the buy button and the question mark and leave the description
			// container as it was.
			m_buttonContainer.SetActive(false);
			questionMarkContainer.SetActive(false);
		}
	}
	public void setDetails(int id)
	{
		m_id = id;

		setUnlockType();
	
		if(CollectablesManager.SharedInstance().isCollectableUnlocked(id))
		{
			m_Image.gameObject.SetActive(true);

			m_description.text = GameConfigManager.SharedInstance().getLocalizedString("downloading");

			questionMarkContainer.SetActive(false);

			m_activityIndicator.SetActive(true);

			string imageName = CollectablesManager.SharedInstance().collectableValue(id, CollectablesManager.CollectableParams.eImageName).ToString();
			
			displayImage(imageName);
		}
		else
		{
			m_Image.gameObject.SetActive(false);

			m_description.text = CollectablesManager.SharedInstance().collectableValue(id, CollectablesManager.CollectableParams.eLockMessage).ToString();

			m_activityIndicator.SetActive(false);
			questionMarkContainer.SetActive(true);
		
		}



	}

	public void onBuyButtonClick()
	{
		SoundManager.SharedInstance().playSFX(AudioClips.eClickSound, false , 0);

		int lockType = System.Convert.ToInt32(CollectablesManager.SharedInstance().collectableValue(m_id, CollectablesManager.CollectableParams.eUnlockType));

		// Only unlock type 0 is paid with cash here, and any other type falls through with no
		// effect.
		if(lockType == 0)
		{
			int count = System.Convert.ToInt32(CollectablesManager.SharedInstance().collectableValue(m_id, CollectablesManager.CollectableParams.eCount));

			long balance = UserConfigManager.SharedInstance().getUserCashBalance();

			// For example, a balance of 500 and a price of 300 leaves 200 and unlocks the item,
			// while a balance of 200 changes nothing.
			if( balance >= count)
			{

				UserConfigManager.SharedInstance().setUserCashBalance(balance - count);
				UserConfigManager.SharedInstance().unLockedCollectable(m_id);
				UserConfigManager.SharedInstance().setShowCollectable(m_id, true);
				setDetails(m_id);
			}
		}
	
	}


	void completionHandler (Texture2D tex)
	{
		 
		// A null texture from a failed download leaves the spinner and the downloading text
		// visible.
		if(tex != null)
		{
			m_activityIndicator.SetActive(false);
			m_description.gameObject.SetActive(false);
			m_description.text = CollectablesManager.SharedInstance().collectableValue(m_id, CollectablesManager.CollectableParams.eUnlockMessage).ToString();

		}
		m_Image.mainTexture = tex;

		m_buttonContainer.SetActive(false);
	}

	void displayImage(string ImageName)
	{
		string path = Application.persistentDataPath+ "/" +  ImageName + ".png";
		if(File.Exists(path))
		{
			
			byte[] imageBytes = File.ReadAllBytes(path);
			// LoadImage resizes this 100x100 placeholder to the PNG's real size.
			Texture2D tex=new Texture2D(100,100);
			tex.LoadImage(imageBytes);
			completionHandler(tex);
		}
		else
		{
			// Without a cached file the image comes from the remote host, and fetchImageAtUrl then
			// saves it so the next load reads it from disk.
			StartCoroutine(fetchImageAtUrl(string.Format("http://www.collectibles-host.example/fan/collectibles/{0}.png", ImageName),completionHandler));
		}
	}

	public void onShareButtonClick()
	{
		// Clicks on a locked item are ignored; an unlocked item opens the share menu, moving
		// forward, for this id.
		if(CollectablesManager.SharedInstance().isCollectableUnlocked(m_id))
		{
			SoundManager.SharedInstance().playSFX(AudioClips.eClickSound, false , 0);
			UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.CollectableShare, UserInterfaceMangement.FlowDirection.Forward, m_id, true);
		}

	
	}

	void saveImage(Texture2D texture)
	{
		string ImageName = CollectablesManager.SharedInstance().collectableValue(m_id, CollectablesManager.CollectableParams.eImageName).ToString();

		
		File.WriteAllBytes(Application.persistentDataPath+ "/" + ImageName + ".png", texture.EncodeToPNG()); 
		
	}

	public IEnumerator fetchImageAtUrl(string url, System.Action<Texture2D> completionHandler)
	{
		WWW www = new WWW(url);
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log ("Error attempting to load profile image: " + www.error); 
			
			if (completionHandler != null)
			{
				completionHandler(null);
			}
			
		}
		else
		{
			if (completionHandler != null)
			{
				// The file is saved only when a handler is given, and its name comes from m_id
				// rather than from the URL.
				saveImage(www.texture);
				// Call the completion handler
				completionHandler(www.texture);
			}
		}
	}
}
