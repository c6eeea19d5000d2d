// Stand-in for EZGUI's UIScrollList: holds list items (children of the list), records the tapped
// and the snapped item, and scrolls: ScrollToItem moves ScrollPosition (0 first item .. 1 last) over
// the given game time in a coroutine on the list, then snaps to the item and fires the item-snapped
// delegates (at once for a time of 0 or an inactive list). Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
	public Vector2 viewableArea;
	public Camera renderCamera;
	public bool snap = true;
	public bool touchScroll = true;

	public float ScrollPosition { get; set; }
	public IUIListObject SelectedItem { get; private set; }
	public IUIListObject SnappedItem { get; private set; }
	public IUIObject LastClickedControl { get; private set; }

	List<UIListItem> items = new List<UIListItem>();
	EZValueChangedDelegate changeDelegate;
	ItemSnappedDelegate snapDelegate;
	int scrollId;

	public int Count { get { return items.Count; } }

	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		return AddItem(Instantiate(prefab) as GameObject);
	}

	/// <summary>Adds the object (given a UIListItem when it has none) as the last item, under the list.</summary>
	public IUIListObject AddItem(GameObject itemObject)
	{
		UIListItem item = itemObject.GetComponent<UIListItem>();
		if (item == null) item = itemObject.AddComponent<UIListItem>();
		itemObject.transform.parent = transform;
		item.Index = items.Count;
		item.List = this;
		items.Add(item);
		return item;
	}

	public void ClearList(bool destroy)
	{
		foreach (UIListItem item in items)
		{
			if (item == null) continue;
			item.List = null;
			if (destroy) Destroy(item.gameObject);
		}
		items.Clear();
		SelectedItem = SnappedItem = null;
		LastClickedControl = null;
		ScrollPosition = 0;
		scrollId++;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }
	public void AddItemSnappedDelegate(ItemSnappedDelegate del) { snapDelegate += del; }

	public void ScrollToItem(IUIListObject item, float scrollTime, EZAnimation.EASING_TYPE easing = EZAnimation.EASING_TYPE.QuadraticOut)
	{
		ScrollToItem(items.IndexOf(item as UIListItem), scrollTime, easing);
	}

	/// <summary>A new scroll (or ClearList) cancels one still under way.</summary>
	public void ScrollToItem(int index, float scrollTime, EZAnimation.EASING_TYPE easing = EZAnimation.EASING_TYPE.QuadraticOut)
	{
		if (index < 0 || index >= items.Count) return;
		scrollId++;
		if (scrollTime <= 0 || !gameObject.activeInHierarchy) SnapTo(index);
		else StartCoroutine(Scroll(scrollId, index, scrollTime, EZAnimation.GetInterpolator(easing)));
	}

	IEnumerator Scroll(int id, int index, float scrollTime, EZAnimation.Interpolator interp)
	{
		float start = ScrollPosition;
		float elapsed = 0;
		while (true)
		{
			yield return null;
			if (id != scrollId) yield break;
			elapsed += Time.deltaTime;
			if (elapsed >= scrollTime) break;
			ScrollPosition = interp(elapsed, start, PositionOf(index) - start, scrollTime);
		}
		SnapTo(index);
	}

	float PositionOf(int index)
	{
		return items.Count > 1 ? index / (float)(items.Count - 1) : 0;
	}

	void SnapTo(int index)
	{
		ScrollPosition = PositionOf(index);
		SnappedItem = items[index];
		if (snapDelegate != null) snapDelegate(items[index]);
	}

	/// <summary>Called by an item when it is tapped.</summary>
	internal void ItemTapped(UIListItem item)
	{
		SelectedItem = item;
		LastClickedControl = item;
		if (changeDelegate != null) changeDelegate(this);
	}
}
