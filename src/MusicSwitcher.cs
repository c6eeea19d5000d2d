/*
 * Swaps music: StartBoost and EndBoost each stop one AudioSource and play the other, and
 * SendMessage can reach them although they are private.
 */
using UnityEngine;

public class MusicSwitcher : MonoBehaviour
{
	public AudioSource musicPlayerNonboost;
	public AudioSource musicPlayerBoost;
	
	private void StartBoost()
	{
		musicPlayerNonboost.Stop();
		musicPlayerBoost.Play();
	}
	
	private void EndBoost()
	{
		musicPlayerBoost.Stop();
		musicPlayerNonboost.Play();
	}
}
