/*
 * Leaderboard entry parsed from a server dictionary whose values are all strings.
 */
using UnityEngine;
using System.Collections;

public class GA_Score
{
	public int rank;
	public bool isOwnScore;
	public string name;
	public int score;

	/// <summary>
	/// isOwnScore is true only when the string is exactly "1"; rank and score go through
	/// TBUtilities.IntFromString.
	/// </summary>
	public static GA_Score ScoreFromDictionary (IDictionary data)
	{
		return new GA_Score {
			rank	 	= TBUtilities.IntFromString ((string)data ["rank"]),
			name 		= (string)data ["name"],
			isOwnScore 	= (((string)data ["isOwnScore"]) == "1" ? true : false),
			score 		= TBUtilities.IntFromString ((string)data ["score"])
		};
	}
}
