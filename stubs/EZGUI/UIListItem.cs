// Stand-in for EZGUI's UIListItem: an item of a UIScrollList; a tap fires its own delegates and
// method, then tells its list (which records it and fires the list's value-changed delegates).
public class UIListItem : UIControlBase, IUIListObject
{
	public int Index { get; set; }
	public UIScrollList List { get; set; }

	protected override void OnTap()
	{
		base.OnTap();
		if (List != null) List.ItemTapped(this);
	}
}
