/*
 * Animates a quad's UVs in LateUpdate. Each axis either scrolls by speed per second or, in Wave
 * mode, follows a cosine of elapsed time. Loop lets the offset grow freely, Clamp holds it within
 * ±maxWrap, and Reset sends it to 0 once it passes the bound. TileCount sets how many times the
 * texture repeats across the quad.
 */
using UnityEngine;

public class ScrollingTexture : MonoBehaviour {
		public enum WrapMode { 
		Loop, 
		Clamp, 
		Reset,
		Wave
	}
	
	
	public bool autoScroll = true;
	public float TileCount = 10.0f;
	public Vector2 speed = new Vector2(0, 0);
	public Vector2 maxWrap = new Vector2(1, 1);

	
	public WrapMode xWrap;
	public WrapMode yWrap;
	
	protected Mesh mesh;
	protected float xPos;
	
	protected float yPos;
	
	private float timeSinceStart = 0.0f;
	
	
	// Use this for initialization
	void Start 	(){
		// Reading MeshFilter.mesh gives this object its own mesh instance, so editing the UVs
		// leaves the shared asset unchanged.
		mesh = GetComponent <MeshFilter> ().mesh;
		
	}
	
	// Update is called once per frame
	void LateUpdate() {
		float leftPos, rightPos;
		

		// horizontal
		
		if(xWrap == WrapMode.Wave)
		{
			// Wave swings the offset between -1 and 1. timeSinceStart is shared by both axes and
			// advances once per frame.
			timeSinceStart += Time.deltaTime;
			leftPos = Mathf.Cos(timeSinceStart * speed.x);
			// With TileCount 10, leftPos swings in [-1,1] and rightPos in [9,11], so the span
			// stays 10.
			rightPos = Mathf.Cos(timeSinceStart * speed.x) + TileCount;
		}
		else
		{
			if(autoScroll == true) {
				xPos += speed.x * Time.deltaTime;
			}
		
			
			if(xWrap == WrapMode.Clamp) {
				if(xPos > maxWrap.x) {
					xPos = maxWrap.x;
				}	
				
				if(xPos < -maxWrap.x) {
					xPos = -maxWrap.x;
				}
			}
			else if(xWrap == WrapMode.Reset) {
				// With maxWrap.x 1, an xPos that reaches 1.02 becomes 0 and the scroll starts
				// over.
				if(xPos > maxWrap.x) {
					xPos = 0.0f;
				}	
				
				if(xPos < -maxWrap.x) {
					xPos = -0.0f;
				}
			}
			
			leftPos = xPos;
			rightPos = xPos + TileCount;
		}
		
		
		
		float topPos, bottomPos;
		
		if(yWrap == WrapMode.Wave)
		{
			// The shared clock advances once per frame, so it moves forward here only if the X
			// branch did not already advance it.
			if(xWrap != WrapMode.Wave) timeSinceStart += Time.deltaTime;
			topPos = Mathf.Cos(timeSinceStart * speed.y);
			bottomPos = Mathf.Cos(timeSinceStart * speed.y) + TileCount;
		}
		else
		{
			if(autoScroll == true) {
				yPos += speed.y * Time.deltaTime;
			}
		
			if(yWrap == WrapMode.Clamp) {
				if(yPos > maxWrap.y) {
					yPos = maxWrap.y;
				}	
				
				if(yPos < -maxWrap.y) {
					yPos = -maxWrap.y;
				}
			}
			else if(yWrap == WrapMode.Reset) {
				if(yPos > maxWrap.y) {
					yPos = 0.0f;
				}	
				
				if(yPos < -maxWrap.y) {
					yPos = -0.0f;
				}
			}
			
			topPos = yPos;
			bottomPos = yPos + TileCount;
		}
		

		
		// The UV array is copied, edited and assigned back. It needs at least four entries: 0 and
		// 2 take the right edge, and 1 and 3 the left.
		Vector2[] uv = mesh.uv;
		uv[0] = new Vector2(rightPos, topPos);
		uv[1] = new Vector2(leftPos, bottomPos);
		uv[2] = new Vector2(rightPos, bottomPos);
		uv[3] = new Vector2(leftPos, topPos);



		mesh.uv = uv;
	}
}
