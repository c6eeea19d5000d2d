/*
 * Animates a Transform's local scale, Euler rotation or position between two vectors in a
 * coroutine run on a caller-supplied MonoBehaviour. Each axis goes through the interpolator
 * separately. The value is then snapped to the end, and the optional callback runs last.
 */
using UnityEngine;
using System.Collections;

// per EZGUI Consultants
public class EZAnim : MonoBehaviour
{
	public delegate void OnAnimCompleteDelegate();

	public enum ANIM_TYPE
	{
		SCL,
		ROT,
		POS
	}
	
	public static void Run( MonoBehaviour coroutineAnchor, Transform xform, ANIM_TYPE animType, Vector3 start, Vector3 end, EZAnimation.Interpolator interp, float duration, float delay, OnAnimCompleteDelegate completeDelegate )
	{
		coroutineAnchor.StartCoroutine(DoAnimate(xform, animType, start, end, interp, duration, delay, completeDelegate));
	}
	
	static IEnumerator DoAnimate( Transform xform, ANIM_TYPE animType, Vector3 start, Vector3 end, EZAnimation.Interpolator interp, float duration, float delay, OnAnimCompleteDelegate completeDelegate )
	{
		// Adding the delay keeps elapsed time negative at first, and those frames leave the
		// transform untouched. For example, with delay 1 and duration 2, changes start one second
		// in and end three seconds in.
		float startTime = Time.fixedTime + delay;
		float timeElapsed = 0.0f;
		Vector3 deltaPos = end - start;
		
		while( timeElapsed < duration )
		{
			timeElapsed = Time.fixedTime - startTime;
			if( timeElapsed > 0.0f )
			{
				Vector3 vect;
				vect.x = interp( timeElapsed, start.x, deltaPos.x, duration );
				vect.y = interp( timeElapsed, start.y, deltaPos.y, duration );
				vect.z = interp( timeElapsed, start.z, deltaPos.z, duration );
				
				switch( animType )
				{
					case ANIM_TYPE.SCL:
						xform.localScale = vect;
					break;
					
					case ANIM_TYPE.ROT:
						xform.localEulerAngles = vect;
					break;
					
					case ANIM_TYPE.POS:
						xform.localPosition = vect;
					break;
				}
			}

			yield return null;
		}
		
		// The last frame's elapsed time can overshoot the duration, so the exact end value is set
		// here.
		switch( animType )
		{
			case ANIM_TYPE.SCL:
			xform.localScale = end;
			break;

			case ANIM_TYPE.ROT:
			xform.localEulerAngles = end;
			break;

			case ANIM_TYPE.POS:
			xform.localPosition = end;
			break;
		}
		
		if (completeDelegate != null)
		{
			completeDelegate();
		}
	}

}
