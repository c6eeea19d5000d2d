/*
 * Builds a new-user event from gender, birth year and friend count and queues it for the GA SDK.
 * Only the fields that carry a value go into the event, and the event is skipped when none do.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example class for GA SDK User events
/// </summary>
public class GA_User
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    public GA_User()
    {

    }

    public void NewUser(Gender gender, int? birth_year, int? friend_count)
    {
        CreateNewUser(gender, birth_year, friend_count);
    }

    private void CreateNewUser(Gender gender, int? birth_year, int? friend_count)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Unknown gender adds no gender field.
        if (gender == Gender.Male)
        {
            dic.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
        }
        else if (gender == Gender.Female)
        {
            dic.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
        }
        // A null or zero birth year is left out; other values are sent as strings, e.g. 1990
        // becomes "1990".
        if (birth_year != null && (birth_year != 0 || birth_year == null))
        {
            dic.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
        }
        if (friend_count != null)
        {
            dic.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
        }

        // Example: Unknown gender with a null year and a null friend count leaves the dictionary
        // empty, so only a warning is logged.
        if (dic.Count == 0)
        {
            GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
            return;
        }

        GA_Queue.AddItem(dic, GA_Submit.CategoryType.GA_User, false);
    }
}
