// Stand-in for EZGUI's UIButton: a tap fires its value-changed delegates and sends its editor-set
// method (all in UIControlBase).
public class UIButton : UIControlBase
{
}
