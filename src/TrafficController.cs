using UnityEngine;

/// <summary>
/// Has no members. Adding it changes no behaviour.
/// </summary>
public class TrafficController : MonoBehaviour
{

}
