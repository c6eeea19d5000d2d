/*
 * Registers an empty change handler on the mission scroller of the high score screen.
 */
using UnityEngine;

public class HighScoreScreenController : MonoBehaviour 
{
	public UIScrollList missionScroller;
	public LeaderboardController leaderboard;
	public SpriteText instructionText;
	
	// Use this for initialization
	void Start ()
	{
		missionScroller.SetValueChangedDelegate(MissionChangedDelegate);
	}
	
	public void MissionChangedDelegate(IUIObject obj)
	{
	}
}
