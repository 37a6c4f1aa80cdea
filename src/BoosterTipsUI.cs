using UnityEngine;

public class BoosterTipsUI : UserInterface
{
	/// <summary>
	/// Hides the close button every time the tip is enabled.
	/// </summary>
	public new void OnEnable()
	{
		this.m_closeButton.SetActive(false);
	}

	/// <summary>
	/// A null details value leaves the previous tip text in place.
	/// </summary>
	public override void setDetails(object details)
	{
		if (details != null)
		{
			this.m_tipLabel.text = details.ToString();
		}
	}

	/// <summary>
	/// Empty, so close requests through this override do nothing; Update calls the base close
	/// directly.
	/// </summary>
	public override void closeAction()
	{
	}

	/// <summary>
	/// Layout is adjusted before the base display logic runs.
	/// </summary>
	public override void dialogDisplayStarted()
	{
		if (UserInterfaceMangement.Instance().ISPHONE)
		{
			this.m_panel.height = 78;
		}
		else
		{
			Vector3 localPosition = this.m_Container.transform.localPosition;
			localPosition.y = 136f;
			this.m_Container.transform.localPosition = localPosition;
		}
		base.dialogDisplayStarted();
	}

	/// <summary>
	/// Polls each frame and closes the tip once gameplay leaves all three booster states; it stays
	/// open while no manager exists.
	/// </summary>
	private void Update()
	{
		Manager manager = UserInterfaceMangement.Instance().getManager();
		if (manager != null)
		{
			GamePlay.GamePlayStates gamePlayState = manager.m_gamePlay.GamePlayState;
			if (gamePlayState != GamePlay.GamePlayStates.BoosterBomber && gamePlayState != GamePlay.GamePlayStates.BoosterSwapper)
			{
				if (gamePlayState != GamePlay.GamePlayStates.BoosterReplacer)
				{
					base.closeAction();
				}
			}
		}
	}

	public UILabel m_tipLabel;

	public UIWidget m_panel;

	public GameObject m_Container;
}
