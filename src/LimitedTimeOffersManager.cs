/*
 * Tracks limited-time offers in two dictionaries: the server's offer list under the "limited_time"
 * key, and per-user entries keyed "id_" plus the offer id. Each user entry holds an "expires_on"
 * tick count and, once expired, an "isExpired" flag. checkForOffers refreshes both from the
 * server, creating user entries for newly listed offers and dropping ones no longer listed. Update
 * flags entries whose time has passed, and setOfferAsExpired flags one-time offers early. An entry
 * counts as available only while it has no "isExpired" key, whatever that key's value; changes are
 * pushed to GameConfigManager, which also supplies the starting data.
 */
using UnityEngine;
using System.Collections.Generic;
 

using System;

/// <summary>
/// Manager Class for handling Limited Time Offers.
/// </summary>
public class LimitedTimeOffersManager : MonoBehaviour
{ 

	#region fields
	
	/// <summary>
	/// Store/Update all the game services data used in a Dictionary. 
	/// </summary>
	private Dictionary<string, object> m_offersConfig;

	/// <summary>
	/// Store/Update all the game services data used in a Dictionary. 
	/// </summary>
	private Dictionary<string, object> m_UsersoffersConfig;

	
	/// <summary>
	/// Reference to the singleton instance 
	/// </summary>
	private static LimitedTimeOffersManager m_GlobalRef = null;

    /// <summary>
    /// Cleared while Update scans the user entries and set back afterwards.
    /// </summary>
    private bool m_runTimer = true;

	#endregion

	#region constructors
    private LimitedTimeOffersManager()
	{ 
		if (m_offersConfig == null)
		{
			m_offersConfig = new Dictionary<string, object>();
		}

		if (m_UsersoffersConfig == null)
		{
			m_UsersoffersConfig = new Dictionary<string, object>();
		}

		// Replaces both dictionaries with the ones held by GameConfigManager, so the empty ones
		// created above only remain if nothing is loaded.
		loadLocalGameConfig();
    }
	
	public Dictionary<string, object> OFFERS{
		get{
			return m_offersConfig;
		}
	}
	
	#endregion
	
	#region IDisposable
	public void Dispose()
	{
	}
	#endregion

    #region public methods

    /// <summary>
    /// Retrieves the singleton instance
    /// </summary>
    /// <returns></returns>
    public static LimitedTimeOffersManager SharedInstance()
    {
        if (m_GlobalRef == null)
        {
            m_GlobalRef = new LimitedTimeOffersManager();

            GameObject m_parent = InterfaceUtility.GetInterfaceUtilityParent();
            // The field ends up holding the component added to a new GameObject parented under the
            // interface utility parent, so later calls return that component.
            m_GlobalRef = (new GameObject("LimitedTimeOffersManager") { transform = { parent = m_parent.transform } }).AddComponent<LimitedTimeOffersManager>();
        }

        return m_GlobalRef;
    }

	/// <summary>
	/// True when any user entry still lacks "isExpired"; the location is passed through to the
	/// lookup below.
	/// </summary>
	public bool isOfferExistForLocation(GameLocations location)
	{
		Dictionary<string, object> offer = getCurrentAvailbleOfferForLocation(location);
		if(offer != null )
		{
			return true;
		}

		return false;
	}
    #endregion

	/// <summary>
	/// Needs an id of at least seven characters, because the character at index 6 is upper-cased
	/// before comparing with each offer's "offer_id".
	/// </summary>
	public void setOfferAsExpired(string inOfferId)
	{
		char[] chars = inOfferId.ToCharArray();
		chars[6] = System.Char.ToUpper(chars[6]);
		inOfferId = new string(chars);

		if(m_offersConfig != null && m_offersConfig.ContainsKey("limited_time") )
		{
			List<object> offersList = m_offersConfig["limited_time"] as List<object>;
			
			for (int i = 0; i < offersList.Count; i++)
			{
				Dictionary<string, object> offer = offersList[i] as Dictionary<string, object>;	

				string offerIdName = offer["offer_id"].ToString();

				if(offerIdName == inOfferId)
				{
					string id = "420";
					// Keeps the fixed fallback id when the offer has no usable "id".
					try{ id 				= offer["id"].ToString(); 					} catch (Exception ex) {}
					
					bool isOneTimeOffer = false;
					// A missing or non-bool value leaves the offer treated as repeatable, and it
					// is then never flagged here.
					try 		{ isOneTimeOffer 		= (bool)offer["is_one_time_offer"];					}  catch (Exception ex) {}
					

					// Only one-time offers that already have a user entry are flagged and saved.
					if(isOneTimeOffer && m_UsersoffersConfig.ContainsKey("id_" + id))
					{
						Dictionary<string, object> offerUser = m_UsersoffersConfig["id_" + id] as Dictionary<string, object>;
						offerUser["isExpired"] = true;
						if(!m_UsersoffersConfig.ContainsKey("id_" + id))
						{	
							m_UsersoffersConfig.Add("id_" + id, offerUser);
						}
						else
						{
							m_UsersoffersConfig["id_" + id] = offerUser;
						}
						saveUsersOffersDetails();
					}
				}
			}
		}
	}

	public Dictionary<string, object> getCurrentAvailbleOfferDetailsForLocation(GameLocations location)
	{
		Dictionary<string, object> offer = null;
		string offerId = string.Empty;
		
		if(m_UsersoffersConfig != null)
		{
			foreach (KeyValuePair<string, object> kvPair in m_UsersoffersConfig)
			{
				Dictionary<string, object> o = m_UsersoffersConfig[kvPair.Key] as Dictionary<string, object>;
				
				if(!o.ContainsKey("isExpired"))
				{
					// Strips the three-character "id_" prefix, e.g. "id_12" becomes "12", to match
					// the server offer's "id".
					offerId = kvPair.Key.Substring(3);
					break;				
				}			
			}
			// The first unexpired entry in dictionary enumeration order wins; Find yields null if
			// the server list has no offer with that id.
			if(offerId != string.Empty)
			{
				// Returns the listed server offer whose id is the found one.
				offer = ((List<System.Object>)m_offersConfig["limited_time"]).Find(o => ((Dictionary<string, object>)o)["id"].ToString() == offerId) as Dictionary<string, object>;
			}
		}
		
		return offer;
	}



	public Dictionary<string, object> getCurrentAvailbleOfferForLocation(GameLocations location)
	{
		Dictionary<string, object> offer = null;
		
		if(m_UsersoffersConfig != null)
		{
			foreach (KeyValuePair<string, object> kvPair in m_UsersoffersConfig)
			{
				Dictionary<string, object> o = m_UsersoffersConfig[kvPair.Key] as Dictionary<string, object>;
				
				if(!o.ContainsKey("isExpired"))
				{
					// Returns the user entry itself, holding "expires_on", not the server's offer
					// details.
					offer = o;
					return offer;				
				}			
			}
		}
		return offer;
	}

    public void Update()
    {
		if(m_runTimer)
		{
			m_runTimer = false;
			if(m_UsersoffersConfig != null)
			{
				foreach (KeyValuePair<string, object> kvPair in m_UsersoffersConfig)
				{
					Dictionary<string, object> o = m_UsersoffersConfig[kvPair.Key] as Dictionary<string, object>;
					
					if(!o.ContainsKey("isExpired"))
					{
						// "expires_on" is a tick count written in checkForOffers, so it is rebuilt
						// into a local DateTime and compared with the current local time.
						DateTime jDate = new DateTime((long)Convert.ToDecimal(o["expires_on"]));
						TimeSpan jsDiff = jDate.Subtract(System.DateTime.Now);
						
						if(jsDiff.TotalSeconds <= 0)
						{
							// Mutating the inner dictionary is allowed during the foreach because
							// the outer dictionary's keys are not changed.
							o["isExpired"] = true;
							if(!m_UsersoffersConfig.ContainsKey(kvPair.Key))
							{
								m_UsersoffersConfig.Add(kvPair.Key, o);
							}
							
							saveUsersOffersDetails();
						}
					}
				}
			}
			m_runTimer = true;
		}
    }

    public void checkForOffers()
    {
        ServerManager.SharedInstance().CheckOffers(delegate(ServerResponse response)
        {
            if (response.m_status == eResponseStatus.Success)
            {

				Dictionary<string, object> services = response.m_data as Dictionary<string, object>;
				// When "offers" is present but null, all user entries are cleared; a missing
				// "offers" key leaves everything unchanged.
				if(services.ContainsKey("offers"))
				{
					Dictionary<string, object> offers = services["offers"] as Dictionary<string, object>;
					if(offers == null)
					{
						if (m_UsersoffersConfig == null)
						{
							m_UsersoffersConfig = new Dictionary<string, object>();
						}
						else
						{
							m_UsersoffersConfig.Clear();
						}
					}
					else
					{
						if(offers.ContainsKey("limited_time"))
						{
							List<object> offersList = offers["limited_time"] as List<object>;
							
							if (m_offersConfig != null)
							{
								m_offersConfig.Clear();
							}
							else
							{
								m_offersConfig = new Dictionary<string, object>();
							}
							
							// The server list replaces any previous offers wholesale before being
							// saved.
							m_offersConfig.Add("limited_time",offersList);
							
							saveOffersDetails();


							for(int i = 0 ;i < offersList.Count; i++ )
							{
								Dictionary<string, object> offer = offersList[i] as Dictionary<string, object>;

								string id = "420";
								try{ id 				= offer["id"].ToString(); 					} catch (Exception ex) {}

								if (m_UsersoffersConfig == null)
								{
									m_UsersoffersConfig = new Dictionary<string, object>();
								}
								// Existing entries keep their original expiry; only new ids get
								// one.
								if(!m_UsersoffersConfig.ContainsKey("id_" + id))
								{
									Dictionary<string, object> userOffer = new Dictionary<string, object>();
									int duration = Convert.ToInt32(offer["duration"]);
									TimeSpan ts = new TimeSpan(0,duration,0);
									// Expiry is now plus "duration" minutes, e.g. a duration of 30
									// stores the ticks of the time 30 minutes from now.
									userOffer["expires_on"] = System.DateTime.Now.Add(ts).Ticks;
									m_UsersoffersConfig.Add("id_" + id, userOffer);
									saveUsersOffersDetails();
								}
							}
							
							//remove user offers no longer listed by the server
							List<string> usersOffersKeyList = new List<string>();
							foreach (KeyValuePair<string, object> kvPair in m_UsersoffersConfig)
							{					
								string currIdKey = kvPair.Key;
								string currId = currIdKey.Remove(0,3);
								usersOffersKeyList.Add(currId);
							}
							foreach(string currentKeyId in usersOffersKeyList)
							{
								bool isPresent = false;

								for(int i = 0 ;i < offersList.Count; i++ )
								{
									Dictionary<string, object> offer = offersList[i] as Dictionary<string, object>;
									
									string id = "420";
									// An offer without a usable id compares as the fallback id, so
									// a user entry "id_420" counts as listed.
									try	{ id = offer["id"].ToString(); 					} catch (Exception ex) {}
                                    

									if(id == currentKeyId)
									{
										isPresent = true;
										break;
									}
								}
								if(!isPresent)
								{
									m_UsersoffersConfig.Remove("id_" + currentKeyId);
								}
							}
						}
					}
				}

                DebugUtility.Log("Offers received");
			}
		});
    }
		
    #region private methods    
	/// <summary>
	/// Load the data from the game config into the dictionary - OFFERS.
	/// </summary>
	private void loadLocalGameConfig() 
	{
		// Empties the current server dictionary before it is swapped for the stored one.
		unloadConfig();
		m_offersConfig = GameConfigManager.SharedInstance().OffersConfig;
		m_UsersoffersConfig = GameConfigManager.SharedInstance().UserOffersConfig;
		
	}

	/// <summary>
	/// Saves the Offers details to the local game config.
	/// </summary>
	private void saveOffersDetails() 
	{
		// Hands the dictionary itself to GameConfigManager's OffersConfig property; what that
		// property does with it is up to GameConfigManager.
		GameConfigManager.SharedInstance().OffersConfig = m_offersConfig;
	}


	/// <summary>
	/// Saves the user's offers details to the local game config.
	/// </summary>
	private void saveUsersOffersDetails() 
	{
		GameConfigManager.SharedInstance().UserOffersConfig = m_UsersoffersConfig;
	}
	
	#endregion

	private void unloadConfig()
	{
		if (m_offersConfig != null)
		{
			m_offersConfig.Clear();
		}
	}
}
