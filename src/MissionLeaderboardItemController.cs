/*
 * Holds the title text and icon root of one mission leaderboard row.
 */
using UnityEngine;

public class MissionLeaderboardItemController : MonoBehaviour {
	public SpriteText titleText;
	
	public GameObject missionIconRoot;
}
