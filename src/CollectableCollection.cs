/*
 * Hides every collectable slot on enable, moves the first four slots to x = -120 or 120 on phones,
 * then reveals and fills one slot for each setDetails call.
 */
using UnityEngine; 

public class CollectableCollection : MonoBehaviour
{
	public GameObject[] m_collectables;

	public void OnEnable()
	{
		for(int i = 0; i < m_collectables.Length; i++)
		{
			m_collectables[i].SetActive(false);
		}

		// The phone layout needs at least four slots, with slots 0 and 2 on the left and 1 and 3
		// on the right.
		if(UserInterfaceMangement.Instance().ISPHONE)
		{
			Vector3 localPos = m_collectables[0].transform.localPosition;
			localPos.x = -120.0f;
			m_collectables[0].transform.localPosition  = localPos;

			 localPos = m_collectables[1].transform.localPosition;
			localPos.x = 120.0f;
			m_collectables[1].transform.localPosition  = localPos;

			localPos = m_collectables[2].transform.localPosition;
			localPos.x = -120.0f;
			m_collectables[2].transform.localPosition  = localPos;

			localPos = m_collectables[3].transform.localPosition;
			localPos.x = 120.0f;
			m_collectables[3].transform.localPosition  = localPos;


		}
	}

	/// <summary>
	/// The index picks the slot and the id picks the collectable it shows.
	/// </summary>
	public void setDetails(int id, int index)
	{
		m_collectables[index].SetActive(true);

		m_collectables[index].transform.GetComponent<CollectableImageFetcher>().setDetails(id);
	}

}
