/*
 * Shared base for store list entries. It binds an entry to an item prefab and reads that prefab's
 * StoreItem for data. It places a spawned copy of the prefab under iconRoot as the icon and keeps
 * the quantity label up to date. Start binds the prefab set in the inspector, if any, and routes
 * the UIListItem's value-changed event to the subclass's ItemClicked.
 */
using UnityEngine;

public abstract class StoreItemControllerBase : MonoBehaviour
{
	// The prefab for the item to buy
	public GameObject itemPrefab;
	public SpriteText quantityText;
	
	public GameObject iconRoot;
	
	protected StoreItem itemController;
	
	public StoreItem Item { get { return itemController; } }
	
	// Use this for initialization
	public virtual void Start()
	{
		if (itemPrefab != null)
		{
			SetItemPrefab(itemPrefab);
		}
		
		UIListItem list = GetComponent<UIListItem>();
		list.AddValueChangedDelegate(ItemClicked);
		UpdateQuantity();
	}
	
	public virtual void SetItemPrefab(GameObject prefab)
	{
		itemPrefab = prefab;
		itemController = prefab.GetComponent<StoreItem>();
		
		// A missing StoreItem is only logged; the icon is still spawned and the label shows "--".
		if (itemController == null)
		{
			Debug.LogError("Item Prefab does not have StoreItem component!");
		}
		
		// Spawn the item prefab as an icon under the icon root
		GameObject itemIcon = Instantiate(prefab) as GameObject;
		
		itemIcon.transform.parent = iconRoot.transform;
		
		// Resets the local transform so the icon sits at iconRoot's origin.
		itemIcon.transform.localPosition = Vector3.zero;
		itemIcon.transform.localRotation = Quaternion.identity;
		
		UpdateQuantity();
	}
	
	public void UpdateQuantity()
	{
		if (itemController != null)
		{
			quantityText.Text = "x" + itemController.Quantity;
		}
		else
		{
			quantityText.Text = "--";
		}
	}
	
	public void HideQuantityText()
	{
		quantityText.gameObject.SetActive(false);
	}
	
	public void ShowQuantityText()
	{
		quantityText.gameObject.SetActive(true);
	}
	
	public abstract void ItemClicked(IUIObject obj);
}
