using UnityEngine;

/// <summary>
/// Per-item store data. levelPrices[n] is the cost to go from level n to n+1, so its length has to
/// cover every level below the controller's max of 6.
/// </summary>
public class UpgradeItemStats : MonoBehaviour
{
	public string description;		// Display text in UI
	public string shortName;		// Name used for billing/logging
	public int id;					// Unique id
	public int power;				// Used for determining trade-off for performance stats (i.e. # of punches before blade/indicator is used)
	public bool ownedByDefault;
	
	public GameObject iconPrefab;	// Use this item if it's specified, instead of the prefab associated with this component.

	public int[] levelPrices = new int[6];
	public Vector3 storeOffset = Vector3.zero;
	public Vector3 storeScale = Vector3.one;
	public Vector3 storeRotation = Vector3.zero;
}
