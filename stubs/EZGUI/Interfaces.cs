// Stand-in for EZGUI's control interfaces and delegate types (IUIObject, IUIListObject, IKeyFocusable,
// the value-changed, item-snapped and keyboard-commit delegates), as the game's scripts use them.
using UnityEngine;

/// <summary>Any EZGUI control (or list) a value-changed delegate is handed.</summary>
public interface IUIObject
{
	GameObject gameObject { get; }
}

/// <summary>An item held by a UIScrollList; Index is its place in the list.</summary>
public interface IUIListObject : IUIObject
{
	int Index { get; }
}

/// <summary>A control that takes typed text (UITextField); handed to commit delegates.</summary>
public interface IKeyFocusable
{
}

public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void ItemSnappedDelegate(IUIListObject item);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);
