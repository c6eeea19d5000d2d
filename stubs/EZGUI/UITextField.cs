// Stand-in for EZGUI's UITextField: holds typed text (Text/text, kept in its SpriteText); the host's
// HostType replaces the text, fires the value-changed delegates, then the commit delegates.
public class UITextField : UIControlBase, IKeyFocusable
{
	EZKeyboardCommitDelegate commitDelegate;

	public void AddCommitDelegate(EZKeyboardCommitDelegate del) { commitDelegate += del; }

	/// <summary>Host: types the text into the field and commits it (like the keyboard's Done).</summary>
	public void HostType(string typed)
	{
		if (!AcceptsInput()) return;
		Text = typed;
		FireValueChanged();
		if (commitDelegate != null) commitDelegate(this);
	}

	// A tap only focuses the field; the text does not change.
	protected override void OnTap()
	{
		InvokeMethod();
	}
}
