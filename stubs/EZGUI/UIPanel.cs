// Stand-in for EZGUI's UIPanel: BringIn shows the panel (SetActive(true)), Dismiss hides it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void BringIn() { gameObject.SetActive(true); }
	public void Dismiss() { gameObject.SetActive(false); }
}
