/*
 * After StartPlaying, plays this object's animation at random moments forever: it waits 3 to 10
 * seconds, plays, then pauses 0.2 to 1 second.
 */
using System;
using System.Collections;
using UnityEngine;

public class RandomlyAnimate : MonoBehaviour
{
	/// <summary>
	/// Each call starts another independent loop.
	/// </summary>
	private void StartPlaying()
	{
		StartCoroutine(AnimateThread());
	}
	
	
	private IEnumerator AnimateThread()
	{
		
		while(true)
		{
			float lightningTime = UnityEngine.Random.Range(3.0f,10.0f);
			yield return new WaitForSeconds(lightningTime);
			animation.Play();
			lightningTime = UnityEngine.Random.Range(0.2f,1.0f);
			yield return new WaitForSeconds(lightningTime);
		}
	}
}
