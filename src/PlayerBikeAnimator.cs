/*
 * Drives the rider's Animator from keyboard and UI input, and spawns the current bike's weapon in
 * the hand. Start caches state and parameter hashes, sets Speed to 1 and equips the weapon. One
 * frame later it sends the animator to the player through RegisterAnimator. A punch or kick sets a
 * bool that Update clears once the matching state is past a quarter, and at that point an attack
 * sphere is enabled for 0.2 seconds. The hit and ramp-trick bools are cleared the same way at 2%.
 */
using UnityEngine;
using System.Collections;

public class PlayerBikeAnimator : MonoBehaviour
{
public GameObject[] attackSpheres;
protected Animator animator;
public Transform handAttachTransform;
public GameObject weaponPrefab;

/// <summary>
/// These are full-path hashes of Base-layer states, compared with the current state's nameHash in
/// Update. statePunch holds Kick1 and stateKick holds Kick2.
/// </summary>
int stateDrive;
int statePunch;
int stateKick;
int stateHit;
int stateRamp;
int punchHash;
int kickHash;
int wheelieHash;
int hitHash;
int rampTrickHash;
int speedHash;

GameObject myWeaponRef;

void Start ()
{
	animator = GetComponent<Animator>();
	
	stateDrive = Animator.StringToHash("Base.DriveLoop");
	statePunch = Animator.StringToHash("Base.Kick1");
	stateKick = Animator.StringToHash("Base.Kick2");
	stateHit = Animator.StringToHash("Base.Hit");
	stateRamp = Animator.StringToHash("Base.RampTrick");
	punchHash = Animator.StringToHash("Punch");
	kickHash = Animator.StringToHash("Kick");
	wheelieHash = Animator.StringToHash("Wheelie");
	hitHash = Animator.StringToHash("Hit");
	rampTrickHash = Animator.StringToHash("RampTrick");
	speedHash = Animator.StringToHash("Speed");
	
	animator.SetFloat(speedHash, 1.0f);
	
	EquipWeapon();
	
	StartCoroutine(SeekPlayerToAttachTo());
}

IEnumerator SeekPlayerToAttachTo ()
{
	yield return null;
	
	// The player is checked only once, one frame after Start. If it is unset then, no animator is
	// registered and there is no retry.
	if (DriveOrDie.PlayerTransform) // If the player is alive
		DriveOrDie.PlayerTransform.SendMessage("RegisterAnimator", animator);
}

public void UpdateWeapon ()
{
	
}

public void EquipWeapon ()
{
	// If GetWeaponPrefab returns nothing for this bike's weapon key, the weapon already held stays
	// in place.
	int currentWeaponKey = DriveOrDie.bikeInfoStore[DriveOrDie.playerBikeKey].weaponKey;
	weaponPrefab = DriveOrDie.GetWeaponPrefab(currentWeaponKey);
	
	if (weaponPrefab) { // If the bike has a weapon
		// Destroying the previous instance keeps only one weapon in the hand across repeated
		// calls.
		if (myWeaponRef)
			Destroy(myWeaponRef);
		
		myWeaponRef = Instantiate(weaponPrefab) as GameObject;
		myWeaponRef.transform.parent = handAttachTransform;
		// Zero offset and identity rotation seat the weapon exactly at the attach point, scaled to
		// 1.2.
		myWeaponRef.transform.localPosition = new Vector3(0, 0, 0);
		myWeaponRef.transform.localRotation = Quaternion.identity;
		myWeaponRef.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
}

IEnumerator TurnOffSphere (int i)
{
	yield return new WaitForSeconds(0.2f);
	attackSpheres[i].SetActive(false);
}

/// <summary>
/// The obj argument is not read, which is why Update can call this with null. A punch sends
/// Attack(true) and a kick sends Attack(false).
/// </summary>
public void StartPunch (IUIObject obj)
{
	animator.SetBool(punchHash, true);
	if (myWeaponRef)
		myWeaponRef.SendMessage("Attack", true);
}

public void StartKick (IUIObject obj)
{
	animator.SetBool(kickHash, true);
	if (myWeaponRef)
		myWeaponRef.SendMessage("Attack", false);
}

void Update ()
{
	AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
	
	// Attack keys and the wheelie are read only while DriveLoop plays, so presses during other
	// states are ignored. The wheelie lasts as long as Space is held.
	if (stateInfo.nameHash == stateDrive) {
		if ( Input.GetKeyDown(KeyCode.U) )
			StartPunch(null);
		
		if ( Input.GetKeyDown(KeyCode.I) )
			StartKick(null);
	
		animator.SetBool(wheelieHash, Input.GetKey(KeyCode.Space));
	}
	
	if (stateInfo.nameHash == statePunch && stateInfo.normalizedTime > 0.25f && animator.GetBool(punchHash)) { // Has to be more than a quarter, otherwise the gameobject has to disable before it's inflated
		attackSpheres[0].SetActive(true);
		StartCoroutine(TurnOffSphere(0));
		// Resetting the bool makes this branch fire once per punch, even though the state keeps
		// playing on later frames.
		animator.SetBool(punchHash, false);
	}
	
	if (stateInfo.nameHash == stateKick && stateInfo.normalizedTime > 0.25f && animator.GetBool(kickHash)) {
		attackSpheres[1].SetActive(true);
		StartCoroutine(TurnOffSphere(1));
		animator.SetBool(kickHash, false);
	}

// Clearing these just after their states begin makes each bool act as a one-shot trigger.
if (stateInfo.nameHash == stateHit && stateInfo.normalizedTime > 0.02f && animator.GetBool(hitHash)) {
	animator.SetBool(hitHash, false);
}

if (stateInfo.nameHash == stateRamp && stateInfo.normalizedTime > 0.02f && animator.GetBool(rampTrickHash))
	animator.SetBool(rampTrickHash, false);

	float x = GetXInput();
	
	animator.SetFloat("Horizontal", x);
	
	// Number keys 1, 2 and 3 set Speed to 0, 1 and 2.
	if ( Input.GetKeyDown(KeyCode.Alpha1) )
		animator.SetFloat(speedHash, 0.0f);
	if ( Input.GetKeyDown(KeyCode.Alpha2) )
		animator.SetFloat(speedHash, 1.0f);
	if ( Input.GetKeyDown(KeyCode.Alpha3) )
		animator.SetFloat(speedHash, 2.0f);
}

float GetXInput ()
{
	float x = Input.GetAxis("Horizontal");
	
	return x;
}
}
