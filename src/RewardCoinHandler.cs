using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Counts a reward up one unit per frame, then reports the end.
/// </summary>
public class RewardCoinHandler : MonoBehaviour
{
	public void linearAnimation(int count, Action onDone, Action eachStep, ProductType type)
	{
		StartCoroutine(countUp(count, onDone, eachStep));
	}

	private IEnumerator countUp(int count, Action onDone, Action eachStep)
	{
		for (int i = 0; i < count; i++)
		{
			yield return null;
			eachStep();
		}
		yield return null;
		onDone();
	}
}
