/*
 * Score waiting to be sent, with a pipe-delimited string form for storing it and reading it back.
 */
using System;

public class GA_ScoreToSubmit
{
	public string leaderboardName;
	public int score;
	public int userValue;

	public GA_ScoreToSubmit()
	{
	}

	public GA_ScoreToSubmit(string leaderboardName, int score, int userValue)
	{
		this.leaderboardName = leaderboardName;
		this.score = score;
		this.userValue = userValue;
	} 

	public string WriteToString()
	{
		// Produces, for example, "level1|500|3"; CreateFromString reads the three fields by
		// position, so the leaderboard name must not contain '|'.
		return leaderboardName + "|" + score + "|" + userValue;
	}

	public static GA_ScoreToSubmit CreateFromString(string data)
	{
		GA_ScoreToSubmit scoreToSubmit = new GA_ScoreToSubmit();

		string[] split = data.Split(new char[]{'|'});

		scoreToSubmit.leaderboardName = split[0];		
		scoreToSubmit.score = TBUtilities.IntFromString(split[1]);
		scoreToSubmit.userValue = TBUtilities.IntFromString(split[2]);

		return scoreToSubmit;
	}
}
