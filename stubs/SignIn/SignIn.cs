// Stand-in for the sign-in services (Facebook and Google Play): plain, signed out at start; a person signs in with a stand-in call.
public class FacebookUser
{
	public string m_id = null;
}

public class FacebookInterface
{
	static FacebookInterface m_globalRef = null;
	FacebookUser m_user = new FacebookUser();

	public static FacebookInterface SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new FacebookInterface();
		}
		return m_globalRef;
	}

	public bool isSessionValid()
	{
		return m_user.m_id != null;
	}

	public FacebookUser getCurrentUser()
	{
		return m_user;
	}

	// Stand-in call: a person signs in to Facebook.
	public void SignIn(string userId)
	{
		m_user.m_id = userId;
	}
}

public class GameCenter
{
	const string m_standInPlayerId = "g_player_1";
	static GameCenter m_globalRef = null;
	string m_googlePlusId = null;

	public static GameCenter SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new GameCenter();
		}
		return m_globalRef;
	}

	public bool isGooglePlaySessionValid()
	{
		return m_googlePlusId != null;
	}

	public void LoginGooglePlay()
	{
		m_googlePlusId = m_standInPlayerId;
	}

	public string getGooglePlusId()
	{
		return m_googlePlusId;
	}
}
