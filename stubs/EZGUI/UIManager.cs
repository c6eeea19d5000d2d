// Stand-in for EZGUI's UIManager: the scene's one manager (made on first use when the scene has
// none) and blockInput, which stops every control's taps while set.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager current;

	public bool blockInput;

	public static UIManager instance
	{
		get
		{
			if (current == null) current = new GameObject("UIManager").AddComponent<UIManager>();
			return current;
		}
	}

	void Awake()
	{
		current = this;
	}
}
