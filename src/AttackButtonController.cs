/*
 * Connects the two attack buttons to the punch and kick actions of the PlayerBikeAnimator under
 * the player object.
 */
using UnityEngine;

public class AttackButtonController : MonoBehaviour
{
	public UIButton punchLeftButton;
	public UIButton punchRightButton;
	
	public PlayerCarControllerC player;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void BindButtonDelegates()
	{
		// The animator is looked up in the player's children, so player must be assigned and have
		// one before this is called.
		PlayerBikeAnimator bikeAnim = player.gameObject.GetComponentInChildren<PlayerBikeAnimator>();
		
		punchLeftButton.SetValueChangedDelegate(bikeAnim.StartPunch);
		punchRightButton.SetValueChangedDelegate(bikeAnim.StartKick);
	}
}
