// Stand-in for the GameAnalytics Unity SDK (GA, GA_Queue, GA_Submit, GA_ServerFieldTypes): events are
// queued in a list and logged with Debug.Log; no analytics service is called.
using System.Collections.Generic;
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static readonly GA_Design Design = new GA_Design();
	}

	public static void LogWarning(string message) { Debug.LogWarning(message); }
}

/// <summary>Design events: a name, queued as a design item.</summary>
public class GA_Design
{
	public void NewEvent(string eventName)
	{
		var fields = new Dictionary<string, object>();
		fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName);
		GA_Queue.AddItem(fields, GA_Submit.CategoryType.GA_Event, false);
	}
}

public static class GA_Submit
{
	public enum CategoryType { GA_User, GA_Event }
}

public static class GA_ServerFieldTypes
{
	public enum FieldType { EventID, Gender, Birth_year, Friend_Count }

	public static readonly Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string>
	{
		{ FieldType.EventID, "event_id" },
		{ FieldType.Gender, "gender" },
		{ FieldType.Birth_year, "birth_year" },
		{ FieldType.Friend_Count, "friend_count" },
	};
}

/// <summary>The queue of events waiting to be sent; here they only wait in Items.</summary>
public static class GA_Queue
{
	public class Item
	{
		public GA_Submit.CategoryType Type;
		public Dictionary<string, object> Parameters;
	}

	public static readonly List<Item> Items = new List<Item>();

	public static void AddItem(Dictionary<string, object> parameters, GA_Submit.CategoryType type, bool stack)
	{
		Items.Add(new Item { Type = type, Parameters = parameters });
		var parts = new List<string>();
		foreach (var pair in parameters) parts.Add(pair.Key + "=" + pair.Value);
		Debug.Log("GA: queued " + type + " event (" + string.Join(", ", parts) + ")");
	}
}
