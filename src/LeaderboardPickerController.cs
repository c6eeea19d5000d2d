using UnityEngine;

/// <summary>
/// Leaderboard picker; FillList adds no items.
/// </summary>
public class LeaderboardPickerController : MonoBehaviour
{
	public GameObject listItemPrefab;
	
	// Use this for initialization
	void Start()
	{
		FillList();		
	}
	
	private void FillList()
	{
	}
}
