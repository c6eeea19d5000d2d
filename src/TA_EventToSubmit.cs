/*
 * One tracked event held for resubmission, stored in the cache file as
 * "eventID|userValue|timestamp". CreateFromString reverses WriteToString, and either number
 * becomes 0 if it fails to parse.
 */
using UnityEngine;

public class TA_EventToSubmit
{
	public int eventID;
	public int userValue;
	public string timestamp;
	
	public TA_EventToSubmit() {}
	
	public TA_EventToSubmit(int eventID, int userValue, string timestamp)
	{
		this.eventID = eventID;
		this.userValue = userValue;
		this.timestamp = timestamp;
	}
	
	public string WriteToString()
	{
		return eventID + "|" + userValue + "|" + timestamp;
	}
	
	public static TA_EventToSubmit CreateFromString(string data)
	{
		TA_EventToSubmit newEventToSubmit = new TA_EventToSubmit();
		
		// Needs at least three '|'-separated parts. For example, "5|7|t" yields eventID 5,
		// userValue 7 and timestamp "t".
		string[] result = data.Split('|');
		newEventToSubmit.eventID = TBUtilities.IntFromString(result[0]);
		newEventToSubmit.userValue = TBUtilities.IntFromString(result[1]);
		newEventToSubmit.timestamp = result[2];
		
		return newEventToSubmit;
	}
}
