// Stand-in for EZGUI's UIRadioBtn: a bool Value; setting it true clears the others of its group
// (same radioGroup and, with useParentForGrouping, the same parent; else the same root hierarchy).
// Every button whose Value changes fires its value-changed delegates (cleared ones first).
using System.Collections.Generic;
using UnityEngine;

public class UIRadioBtn : UIControlBase
{
	public int radioGroup;
	public bool useParentForGrouping = true;
	[SerializeField] bool radioValue;

	public bool Value
	{
		get { return radioValue; }
		set
		{
			if (value)
			{
				foreach (UIRadioBtn other in GroupMates())
					if (other.radioValue) other.Value = false;
			}
			if (radioValue == value) return;
			radioValue = value;
			FireValueChanged();
		}
	}

	protected override void OnTap()
	{
		Value = true;
		InvokeMethod();
	}

	List<UIRadioBtn> GroupMates()
	{
		List<UIRadioBtn> mates = new List<UIRadioBtn>();
		Transform top = transform.parent;
		if (!useParentForGrouping)
		{
			top = transform;
			while (top.parent != null) top = top.parent;
		}
		if (top != null) Collect(top, !useParentForGrouping, mates);
		return mates;
	}

	void Collect(Transform parent, bool deep, List<UIRadioBtn> mates)
	{
		foreach (Transform child in parent)
		{
			UIRadioBtn radio = child.GetComponent<UIRadioBtn>();
			if (radio != null && radio != this && radio.radioGroup == radioGroup) mates.Add(radio);
			if (deep) Collect(child, true, mates);
		}
	}
}
