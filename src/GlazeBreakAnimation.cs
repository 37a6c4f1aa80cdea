/*
 * When enabled, pushes each broken piece in a random direction, then destroys this whole object
 * 0.4 seconds later.
 */
using UnityEngine;

public class GlazeBreakAnimation : MonoBehaviour {

	public Rigidbody2D[] glazeBrokenPieces;

	void OnEnable () {
		for(int i=0;i<glazeBrokenPieces.Length;i++)
		{
			glazeBrokenPieces[i].AddForce(new Vector2(Random.Range(-1000,1000),Random.Range(-1000,1000)),ForceMode2D.Force);
		}
		Invoke("disablePieces",0.4f);
	}
	
	void disablePieces()
	{
		Destroy(this.gameObject);
	}
}
