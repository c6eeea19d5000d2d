/*
 * Controls one carousel entry. It holds the rotator that carries the bike model, a lock icon and
 * an app-key icon. Select and Deselect play the same CarSelected clip forward or backward on layer
 * 2. The unlock methods shift an icon by a fixed offset; LockAppKey puts the app-key icon back at
 * a set local position.
 */
using UnityEngine;

public class CarSelectCarController : MonoBehaviour 
{
	public GameObject carRotator;
	public GameObject lockIcon;
	public GameObject appKeyIcon;
	public GameObject carObject;
	
	public bool isSpinning;
	public float spinSpeed = 180f;
	public float spinResetTime = 1f;
	public float scaleSmooth = 3f;
	
	public void Start()
	{
		
	}
	
	public void Unlock()
	{
		lockIcon.transform.Translate(0, 1000, 1000);
	}
	
	public void UnlockAppKey()
	{
		// Guarded because an entry may have no app-key icon; Unlock and LockAppKey have no such
		// guard.
		if (appKeyIcon) appKeyIcon.transform.Translate(0, 1000, 1000);
	}
	
	public void LockAppKey()
	{
		appKeyIcon.transform.localPosition = new Vector3(0, 6.45f, -40f);
	}
	
	public void Select()
	{
		isSpinning = true;
		// Starting at time 0 with speed 1 plays the selection forward. Deselect starts at the
		// clip's end with speed -1, so the same clip plays in reverse.
		AnimationState state = carRotator.animation["CarSelected"];
		state.time = 0;
		state.layer = 2;
		state.speed = 1;
		carRotator.animation.Play("CarSelected");
	}
	
	public void CarChosen()
	{
		
	}
	
	public void Deselect()
	{
		isSpinning = false;
		AnimationState state = carRotator.animation["CarSelected"];
		state.time = state.length;
		state.layer = 2;
		state.speed = -1;
		carRotator.animation.Play("CarSelected");
	}
}
