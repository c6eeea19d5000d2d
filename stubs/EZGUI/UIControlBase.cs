// Stand-in for the part every EZGUI control shares: the label (a SpriteText), controlIsEnabled, the
// value-changed delegates, the editor-set method to invoke on a tap, a size with anchored corners,
// and the host's tap (HostTap), which honours UIManager.instance.blockInput.
using UnityEngine;

public abstract class UIControlBase : MonoBehaviour, IUIObject
{
	public bool controlIsEnabled = true;
	/// <summary>Editor data: a tap sends methodToInvoke to this script's object (to the control's own object when unset).</summary>
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	/// <summary>The label; made as a child object the first time Text is set, when missing.</summary>
	public SpriteText spriteText;
	public float width;
	public float height;
	public SpriteText.Anchor_Pos anchor = SpriteText.Anchor_Pos.Middle_Center;

	EZValueChangedDelegate changeDelegate;

	public string Text
	{
		get { return spriteText != null ? spriteText.Text : ""; }
		set { TextObj.Text = value; }
	}

	public string text { get { return Text; } }

	public SpriteText TextObj
	{
		get
		{
			if (spriteText == null)
			{
				GameObject label = new GameObject(name + " Text");
				label.layer = gameObject.layer;
				label.transform.parent = transform;
				label.transform.localPosition = Vector3.zero;
				spriteText = label.AddComponent<SpriteText>();
			}
			return spriteText;
		}
	}

	public virtual Vector3 TopLeft { get { return SpriteText.Corner(anchor, width, height, true); } }
	public virtual Vector3 BottomRight { get { return SpriteText.Corner(anchor, width, height, false); } }

	public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

	/// <summary>Host: a finger tap on this control.</summary>
	public void HostTap()
	{
		if (AcceptsInput()) OnTap();
	}

	protected bool AcceptsInput()
	{
		return !UIManager.instance.blockInput && controlIsEnabled && gameObject.activeInHierarchy;
	}

	protected virtual void OnTap()
	{
		FireValueChanged();
		InvokeMethod();
	}

	protected void FireValueChanged()
	{
		if (changeDelegate != null) changeDelegate(this);
	}

	protected void InvokeMethod()
	{
		if (string.IsNullOrEmpty(methodToInvoke)) return;
		if (scriptWithMethodToInvoke != null) scriptWithMethodToInvoke.SendMessage(methodToInvoke);
		else SendMessage(methodToInvoke);
	}
}
