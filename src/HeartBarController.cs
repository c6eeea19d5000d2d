/*
 * Mirrors the player's health in a row of heart icons. The player's HealthChangedEvent drives show
 * and hide animations for each heart, and a drop in health blinks the whole bar for the player's
 * invincibility time. heartsShowing records each heart's shown state, so an animation plays only
 * on a real change. Start fills that list, so it must run before any health event arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartBarController : MonoBehaviour
{
	public GameObject heartRoot;
	public List<GameObject> hearts;
	
	public PlayerCarControllerC player;
	
	private List<bool> heartsShowing;
	private int playerHealth;
	
	// Use this for initialization
	void Start ()
	{
		heartsShowing = new List<bool>(hearts.Count);
		for (int i = 0; i < hearts.Count; i++)
		{
			heartsShowing.Add(true);
		}
		
		player.HealthChangedEvent += PlayerHealthChanged;
	}
	
	public void RefreshActiveHearts()
	{
		for (int i = 0; i < hearts.Count; i++)
		{
			// Hearts at indexes at or past maxHealth have their parent objects deactivated, e.g.
			// maxHealth 3 with 5 hearts turns off slots 3 and 4.
			if (i < player.maxHealth)
			{
				hearts[i].transform.parent.gameObject.SetActive(true);
			}
			else
			{
				hearts[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	private void PlayerHealthChanged(int newHealth)
	{
		for (int i = 0; i < hearts.Count; i++)
		{
			// Heart i shows when health is at least i+1, so health 2 shows hearts 0 and 1.
			if (i + 1 <= player.Health)
			{
				ShowHeart(i);
			}
			else
			{
				HideHeart(i);
			}
		}
		
		// playerHealth starts at 0, so the first event blinks only on a negative value; after
		// that, any decrease blinks.
		if (newHealth < playerHealth) {
			StartCoroutine(BlinkHearts(player.damageInvincibilityTime));
		}
		playerHealth = newHealth;
	}
	
	private void HideHeart(int heartIndex)
	{
		if (heartsShowing[heartIndex] == true)
		{
			heartsShowing[heartIndex] = false;
			AnimationState heartDismiss = hearts[heartIndex].animation["HeartDismiss"];
			heartDismiss.speed = 1f;
			heartDismiss.time = 0f;
			hearts[heartIndex].animation.Play("HeartDismiss", PlayMode.StopAll);
		}
	}
	
	private void ShowHeart(int heartIndex)
	{
		if (heartsShowing[heartIndex] == false)
		{
			heartsShowing[heartIndex] = true;
			AnimationState heartDismiss = hearts[heartIndex].animation["HeartDismiss"];
			// Plays the dismiss clip backwards from its end to bring the heart back.
			heartDismiss.speed = -1f;
			heartDismiss.time = heartDismiss.length;
			hearts[heartIndex].animation.Play("HeartDismiss", PlayMode.StopAll);
		}
	}
	
	public IEnumerator BlinkHearts(float timeToBlink)
	{
		float endTime = Time.time + timeToBlink;
		
		bool activeState = false;
		
		while (Time.time < endTime)
		{
			SetHeartsActive(activeState);
			// Toggles every quarter second; the bar starts hidden and always ends shown.
			yield return new WaitForSeconds(0.25f);
			activeState = !activeState;
		}
		
		SetHeartsActive(true);
	}
	
	private void SetHeartsActive(bool active)
	{
		// Hiding moves the root up 100 units instead of deactivating it.
		heartRoot.transform.localPosition = new Vector3(0f, active ? 0 : 100f, 0f);
	}
}
