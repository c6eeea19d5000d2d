using UnityEngine;

/// <summary>
/// Placeholder the player's controller keeps a reference to; nothing calls it.
/// </summary>
public class TimeController : MonoBehaviour {
}
