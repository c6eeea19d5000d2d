using UnityEngine;

/// <summary>
/// A pie-shaped progress display. UpdateGraphics shows Value (0 empty .. 1 full) as the x texture
/// offset of the pie's material, which slides the pie texture to the filled part.
/// </summary>
public class PieChartProgress : MonoBehaviour {
	public float Value = 1f;
	public string textureName = "_MainTex";
	
	public void UpdateGraphics() {
		if (!renderer) return;
		renderer.material.SetTextureOffset(textureName, new Vector2(Mathf.Clamp01(Value), 0));
	}
}
