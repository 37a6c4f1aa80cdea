/*
 * Runs the screen shown when a location ends. setDetails picks the localized description and
 * background for a location. Once the dialog finishes appearing, a chain of timers and iTween
 * moves runs in order: startAnimations, gauravAnim, waitAndExecute1, waitAndExecute,
 * additionalAnimations, showAnimCompleted and enabelButton. That chain slides in the character,
 * then the passport if needed, then the text, then the continue button. OnEnable hides these
 * pieces so each showing replays the sequence, and the continue button advances the level and
 * moves to the level map.
 */
using UnityEngine;
using System.Collections;

public class MannatEndUI : UserInterface
{
	public GameObject m_gaurav;
	public UIWidget text;
	public UILabel m_description;
	public GameObject m_continueButton;
	public GameObject m_passport;
	/// <summary>
	/// Set only in setDetails and read in waitAndExecute, so the passport appears only for
	/// eLocation1.
	/// </summary>
	private LocationIds mlocationId;
	public UISprite mBackgroundBlur;
	[SerializeField]
	public BackGroundsClass[] mLocationbackgrounds;

	[System.Serializable]
	public class BackGroundsClass
	{
		public GameObject topBackGround;
		public GameObject bottomBackGround;
		public void locationVisibility (bool val)
		{
			topBackGround.SetActive (val);
			bottomBackGround.SetActive (val);
		}
	}
	
	
	
	private void backgroundVisibility ()
	{
		
		
		// Reads the player's current location, not the id passed to setDetails.
		LocationIds locId = GamePlayer.SharedInstance ().CurrentLocationId;
		
		// Only the entry whose index equals the location value stays active; if the value is past
		// the array's end, every background is hidden.
		for (int i = 0; i < mLocationbackgrounds.Length; i++)
			mLocationbackgrounds [i].locationVisibility (i == (int)locId);
		
		switch (locId) {
		case LocationIds.eLocation0:
				
			break;
			
		case LocationIds.eLocation1:
				
			// Only eLocation1 sets the blur alpha; other locations keep whatever alpha it already
			// has.
			mBackgroundBlur.alpha = 0.8235294f;
			break;
			
		default:
				
				break;
		}
	}
	public void OnEnable()
	{
		m_gaurav.SetActive(false);
		m_passport.SetActive(false);
		m_description.text = GameConfigManager.SharedInstance().getLocalizedString("mannat_30_desc");
		text.gameObject.SetActive(false);
		m_continueButton.SetActive(false);
	}
	public override void dialogDisplayCompleted()
	{
		StartCoroutine(startAnimations());
	}
	private IEnumerator startAnimations()
	{
		yield return new WaitForSeconds(1f);
		gauravAnim();
	}
	private void animateButton()
	{
		Hashtable ht = new Hashtable();
		// The current position becomes the tween target, and the button is then shifted 120 units
		// right, so it slides back left into its layout position.
		ht["position"] = m_continueButton.transform.localPosition;
		ht["time"] = 0.8f;
		m_continueButton.GetComponent<UIWidget>().alpha = 1f;
		Vector3 endPos = m_continueButton.transform.localPosition;
		endPos.x += 120f;
		m_continueButton.transform.localPosition = endPos;
		ht["islocal"] = true;
		iTween.MoveTo(m_continueButton.gameObject, ht);
	}
	public override void setDetails(object details)
	{
		if(details != null)
		{
			// The cast out of object throws if details does not hold a boxed integer of a matching
			// type.
			mlocationId = (LocationIds)(int)details;
			if(mlocationId == LocationIds.eLocation0)
			{
				m_description.text = GameConfigManager.SharedInstance().getLocalizedString("mannat_30_desc");
			}
			else if(mlocationId == LocationIds.eLocation1)
			{
				m_description.text = GameConfigManager.SharedInstance().getLocalizedString("studio_75_desc_new");
			}
			else if(mlocationId == LocationIds.eLocation2)
			{
					m_description.text = GameConfigManager.SharedInstance().getLocalizedString("croatia_120_desc_new");
			}
			backgroundVisibility();
		}
		
	}
	private IEnumerator enabelButton()
	{
		m_continueButton.SetActive(true);
		m_continueButton.GetComponent<UIWidget>().alpha = 1f;
		m_continueButton.GetComponent<UIWidget>().alpha = 0f;
		// The button waits here, active but invisible, until animateButton sets its alpha back to
		// 1.
		yield return new WaitForSeconds(0.8f);
		animateButton();
		
	}
	private void gauravAnim()
	{
		m_gaurav.SetActive(true);
		// On phones these fixed positions replace the layout ones before the offsets below, so the
		// tweens end at these values.
		if(UserInterfaceMangement.Instance().ISPHONE)
		{
			Vector3 endValues = m_gaurav.transform.localPosition;
			endValues.y = -200f;
			m_gaurav.transform.localPosition = endValues;
			endValues = text.gameObject.transform.localPosition;
			endValues.x = 150f;
			text.gameObject.transform.localPosition = endValues;
			endValues = m_continueButton.gameObject.transform.localPosition;
			endValues.x = 210f;
			m_continueButton.gameObject.transform.localPosition = endValues;
		}
		Hashtable ht = new Hashtable();
		ht["position"] = m_gaurav.transform.localPosition;
		ht["time"] = 0.8f;
		Vector3 goalPos = m_gaurav.transform.localPosition;
		// The character starts 620 units left of its target and moves right linearly.
		goalPos.x -= 620f;
		m_gaurav.transform.localPosition = goalPos;
		m_gaurav.GetComponent<UITexture>().alpha = 1f;
		ht["easetype"] = iTween.EaseType.linear;
		ht["oncompletetarget"] = gameObject;
		// iTween finds this callback by name on gameObject, so renaming waitAndExecute1 would
		// quietly stop the chain.
		ht["oncomplete"] = "waitAndExecute1";
		ht["islocal"] = true;
		iTween.MoveTo(m_gaurav.gameObject, ht);
		
	}
	private void waitAndExecute1()
	{
		StartCoroutine(waitAndExecute());
	}
	private IEnumerator waitAndExecute()
	{
		yield return new WaitForSeconds(1f);
		m_passport.SetActive(mlocationId == LocationIds.eLocation1);
		additionalAnimations();
	}
	private void additionalAnimations()
	{
		text.gameObject.SetActive(true);
		Hashtable ht = new Hashtable();
		ht["position"] = text.transform.localPosition;
		ht["time"] = 1.4f;
		ht["onstart"] = "setText";
		ht["onstarttarget"] = gameObject;
		Vector3 Pos = text.transform.localPosition;
		// The text starts 520 units right and slides left over 1.4 seconds.
		Pos.x += 520f;
		text.alpha = 1f;
		text.transform.localPosition = Pos;
		ht["islocal"] = true;
		ht["oncompletetarget"] = gameObject;
		ht["oncomplete"] = "showAnimCompleted";
		iTween.MoveTo(text.gameObject, ht);
	}
	public void OnContinueButtonClick()
	{
		SoundManager.SharedInstance().playSFX(AudioClips.eClickSound,false,0f);
		SoundManager.SharedInstance().stopMUSICAudio();
		MenuManager.MenuStates nextMenuState = MenuManager.MenuStates.LevelBegin;
		int currentLevel = GamePlayer.SharedInstance().CurrentLevelNumber;
		// With 30 configured levels, level 29 becomes 30, but level 30 stays 30.
		if(currentLevel < GameConfigManager.SharedInstance().LevelConfig.Count)
		{
			GamePlayer.SharedInstance().CurrentLevelNumber = currentLevel + 1;
		}
		nextMenuState = MenuManager.MenuStates.LocationMap;
		// The profile picture animates from the current level to the next one, and the transition
		// panel then opens the level map.
		LevelMap.ProfilePicAnimationInstructions objProfilePicAnimationInstructions = new LevelMap.ProfilePicAnimationInstructions(false,currentLevel,currentLevel+1,nextMenuState);
		ScreenTransistion.ScreenTransistionData data = new ScreenTransistion.ScreenTransistionData(MenuManager.MenuStates.LevelMap, objProfilePicAnimationInstructions);
		UserInterfaceMangement.Instance().displayUI(MenuManager.MenuStates.TransistionPanel, UserInterfaceMangement.FlowDirection.Forward, data, true);
	}
	private void showAnimCompleted()
	{
		StartCoroutine(enabelButton());
	}
}
