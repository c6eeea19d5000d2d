/*
 * Sways a quad's UVs in Update using the sine and cosine of time since level load times Speed, so
 * each corner moves within about one unit. TileCount sets how many repeats span the quad.
 */
using UnityEngine;

public class WaterTexture : MonoBehaviour
{
	private Mesh mesh;
	public float TileCount = 10.0f;
	public float Speed = 1.0f;
	
	void Start()
	{
		mesh = GetComponent <MeshFilter> ().mesh;
	}
	
	void Update()
	{
		//Horizontal
		
		float lx = Mathf.Sin(Time.timeSinceLevelLoad * Speed);
		float rx = Mathf.Cos(Time.timeSinceLevelLoad * Speed);
		
		float lxt = Mathf.Sin(Time.timeSinceLevelLoad * Speed) + TileCount;
		float rxt = Mathf.Cos(Time.timeSinceLevelLoad * Speed) + TileCount;
		
		float ly = Mathf.Cos(Time.timeSinceLevelLoad * Speed);
		float lyt = Mathf.Cos(Time.timeSinceLevelLoad * Speed) + TileCount;
		
		
		// Entries 0 and 1 share V=ly, and 2 and 3 share lyt; their U values come from sine and
		// cosine, so the corners drift apart and the mapping shears over time.
		Vector2[] uv = mesh.uv;
		
		uv[0] = new Vector2(lx, ly);
		uv[1] = new Vector2(lxt, ly);
		uv[2] = new Vector2(rx, lyt);
		uv[3] = new Vector2(rxt, lyt);


		mesh.uv = uv;
	}
}
