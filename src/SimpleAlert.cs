/*
 * Maps an AlertDetails onto the screen's labels, sprite and buttons. When closing, it stores an
 * AlertResponse in m_uiData before the base close, because the manager passes m_uiData to the
 * screen below while closing.
 */
using UnityEngine;

/// <summary>
/// The SimpleAlert and SimpleImageAlert screens. Its button closes it replying true, its close
/// replies false; either way the screen below gets an AlertResponse with the reason it was given.
/// </summary>
public class SimpleAlert : UserInterface
{
	public class AlertDetails
	{
		public string m_title;
		public string m_description;
		public object m_reason;
		public bool m_showButton;
		public bool m_showCloseButton;
		public string m_imageType;
		public int m_count;
		public string m_buttonText;

		public AlertDetails(string description, object reason, bool showButton, bool showCloseButton, string title, string imageType, int count, string buttonText)
		{
			m_description = description;
			m_reason = reason;
			m_showButton = showButton;
			m_showCloseButton = showCloseButton;
			m_title = title;
			m_imageType = imageType;
			m_count = count;
			m_buttonText = buttonText;
		}

		/// <summary>
		/// The short form has no image or count: imageType is null and count is 0, so the count
		/// label shows "0".
		/// </summary>
		public AlertDetails(string title, string description, object reason, bool showButton, bool showCloseButton, string buttonText)
			: this(description, reason, showButton, showCloseButton, title, null, 0, buttonText)
		{
		}
	}

	public class AlertResponse
	{
		public object REASON;
		public object REPLY;

		public AlertResponse(object reason, object reply)
		{
			REASON = reason;
			REPLY = reply;
		}
	}

	public UILabel m_title;
	public UILabel m_description;
	public UILabel m_buttonLabel;
	public UILabel m_count;
	public UISprite m_image;
	public GameObject m_button;

	AlertDetails m_details;

	public override void setDetails(object details)
	{
		// Data of another type throws on this cast. Null passes the cast and then fails on the
		// next line.
		m_details = (AlertDetails)details;
		m_title.text = m_details.m_title;
		m_description.text = m_details.m_description;
		m_buttonLabel.text = m_details.m_buttonText;
		m_count.text = m_details.m_count.ToString();
		m_image.spriteName = m_details.m_imageType;
		m_button.SetActive(m_details.m_showButton);
		m_closeButton.SetActive(m_details.m_showCloseButton);
	}

	public void OnButtonClick()
	{
		m_uiData = new AlertResponse(m_details.m_reason, true);
		// Calls the base directly, skipping the override below, so the reply stays true.
		base.closeAction();
	}

	public override void closeAction()
	{
		m_uiData = new AlertResponse(m_details.m_reason, false);
		base.closeAction();
	}
}
