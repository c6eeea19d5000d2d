/*
 * Leaderboard description built from a server dictionary or from a pipe-delimited string, with
 * score formatting that uses its stored format and decimal count.
 */
using UnityEngine;
using System.Collections;
using System;

public class GA_Leaderboard{

	public int id;
	public string referenceName;
	public string displayName;
	public string unitSingle;
	public string unitPlural;
	public string format;
	public int decimals;

	public static GA_Leaderboard LeaderboardFromDictionary (IDictionary data)
	{
		// Every value is read as a string, including id and decimals, which go through
		// TBUtilities.IntFromString.
		return new GA_Leaderboard {
			referenceName	 	= (string)data ["shortName"],
			id 		= TBUtilities.IntFromString ((string)data ["id"]),
			displayName 		= (string)data ["description"],
			unitSingle 		= (string)data ["unitSingle"],
			unitPlural 	= (string)data ["unitPlural"],			
			format 	= (string)data ["format"],		
			decimals 	= TBUtilities.IntFromString ((string)data ["decimals"])
		};
	}

	public String WriteToString()
	{
		// Seven fields in a fixed order that CreateFromString reads back by index, so no field may
		// contain '|'.
		return id.ToString() + "|" + referenceName + "|" + displayName + "|" + unitSingle + "|" + unitPlural + "|" + format + "|" + decimals.ToString();
	}

	public static GA_Leaderboard CreateFromString(string data)
	{
		GA_Leaderboard leaderboard = new GA_Leaderboard();

		string[] split = data.Split(new char[]{'|'});

		leaderboard.id = TBUtilities.IntFromString(split[0]);		
		leaderboard.referenceName = split[1];
		leaderboard.displayName = split[2];
		leaderboard.unitSingle = split[3];
		leaderboard.unitPlural = split[4];
		leaderboard.format = split[5];
		leaderboard.decimals = TBUtilities.IntFromString(split[6]);

		return leaderboard;
	}

	public string FormatScore(int score)
	{
		// Builds a .NET numeric format string: with format "F" and decimals 2 it is "F2", and a
		// score of 12345 divided by 10^2 prints as "123.45".
		string format = this.format + decimals.ToString();

		float theScore = score;
		float divide = Mathf.Pow (10,decimals);
		theScore /= divide;
		
		return theScore.ToString(format);
	}
}
