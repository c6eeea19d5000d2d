/*
 * Moves this object's local x and y onto a chosen edge or the centre of a SpriteText, once a frame
 * after Start and, if asked, every frame. Each axis is chosen on its own. None keeps the current
 * coordinate, and z never changes.
 */
using UnityEngine;
using System.Collections;

public class AlignToSpriteText : MonoBehaviour
{
    public SpriteText targetText;
    public AlignHorizontalEnum alignHorizontal = AlignHorizontalEnum.None;
    public AlignVerticalEnum alignVertical = AlignVerticalEnum.None;

    /// <summary>
    /// When true, Update realigns every frame so the object follows a text whose bounds change.
    /// Otherwise only the deferred first alignment runs.
    /// </summary>
    public bool updateEveryFrame = false;

    public enum AlignHorizontalEnum
    {
        None,
        Left,
        Center,
        Right
    }
    
    public enum AlignVerticalEnum
    {
        None,
        Top,
        Center,
        Bottom
    }

	// Use this for initialization
	void Start ()
	{
	    StartCoroutine(WaitAndUpdatePosition());
	}

	void Update()
	{
		if(updateEveryFrame)
		{
			UpdatePosition();
		}
	}

	IEnumerator WaitAndUpdatePosition()
	{
		// Waiting one frame lets other components finish their own Start before the text bounds
		// are read.
		yield return null;
		UpdatePosition();
	}

	public void UpdatePosition()
	{
		// With both axes set to None there is nothing to change, so the missing-target warning is
		// skipped as well.
		if( alignHorizontal == AlignHorizontalEnum.None && alignVertical == AlignVerticalEnum.None )
			return;

		if( !targetText ) {
			Debug.LogWarning("AlignToSpriteText::UpdatePosition(): No target text assigned, cannot update position.");
			return;
		}

		float x = transform.localPosition.x;
		float y = transform.localPosition.y;

		switch( alignHorizontal )
		{
			case AlignHorizontalEnum.Left:
				x = targetText.TopLeft.x;
				break;
			
			case AlignHorizontalEnum.Center:
				x = targetText.GetCenterPoint().x;
				break;

			case AlignHorizontalEnum.Right:
				x = targetText.BottomRight.x;
				break;
		}

		switch( alignVertical )
		{
			case AlignVerticalEnum.Top:
				y = targetText.TopLeft.y;
				break;

			case AlignVerticalEnum.Center:
				y = targetText.GetCenterPoint().y;
				break;
			
			case AlignVerticalEnum.Bottom:
				y = targetText.BottomRight.y;
				break;
		}

		transform.localPosition = new Vector3( x, y, transform.localPosition.z );
	}
}
