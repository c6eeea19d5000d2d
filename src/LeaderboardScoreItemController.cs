/*
 * Holds the name and score texts of one leaderboard row; LeaderboardController sets both.
 */
using UnityEngine;

public class LeaderboardScoreItemController : MonoBehaviour
{
	public SpriteText nameText;
	public SpriteText scoreText;

	protected GA_Score score;
}
