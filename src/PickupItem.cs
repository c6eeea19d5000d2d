/*
 * Collects a coin or fuel pickup when a layer-18 collider touches it or when Autocollect is
 * called. Coins play a sound and grant one gold. The item then flies into the target while
 * shrinking for half a second, and is deactivated.
 */
using UnityEngine;
using System.Collections;

public class PickupItem : MonoBehaviour {
	public enum ItemType
	{
		Coin,
		Fuel
	}
	public ItemType itemType;
	
	private Transform myTransform;

	void Start () 
	{
		myTransform = transform;
	}

	private Transform targetTransform;
	void OnTriggerEnter( Collider other )
	{
		// A non-null target means collection is already under way, so further triggers are
		// ignored.
		if(other.gameObject.layer == 18 && targetTransform == null)//Player
		{
			targetTransform = other.transform;
			StartCoroutine(Collect());
		}
	}

	public void Autocollect( Transform otherTransform )
	{
		targetTransform = otherTransform;
		StartCoroutine(Collect());
	}

	IEnumerator Collect()
	{
		if(itemType == ItemType.Coin)
		{
			QF_GlobalSound.Play(SoundLibrary.Bonus_Coin);
			DriveOrDie.PlayerTransform.GetComponent<PlayerCarControllerC>().GiveGold(1);
		}
		
		if(myTransform != null && targetTransform != null)
		{
			float t = 0;
		
			while(t < 0.5f)
			{
				// At t = 0.4 the factors are 0.2 and 0.8, so the item moves 80% of the way toward
				// the target and scales to 0.26.
				var originFactor = 1f - (t * 2f);
				var targetFactor = (t) * 2f;
				
				myTransform.position = ((myTransform.position * originFactor) + (targetTransform.position) * targetFactor);
				myTransform.localScale = new Vector3(originFactor + 0.06f, originFactor + 0.06f, originFactor + 0.06f);
				yield return null;
				t += Time.deltaTime;
			}
		}
		else
		{
			Debug.LogWarning("myTransform or targetTransform is null!");
		}
		
		targetTransform = null;
		gameObject.SetActive(false);
	}
}
