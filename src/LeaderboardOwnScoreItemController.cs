/*
 * Leaderboard row for the player's own score, with an edit button that
 * LeaderboardController.AddScore connects to the name change popup.
 */
using UnityEngine;

public class LeaderboardOwnScoreItemController : LeaderboardScoreItemController
{
	public UIButton editButton;
}
