using UnityEngine;
// UnityEditor is not available in non-editor builds
#if UNITY_EDITOR
using UnityEditor;
#endif

public class EditorTools : MonoBehaviour
{
}
