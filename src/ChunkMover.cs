using UnityEngine;

/// <summary>
/// Lays out a grid of pooled road chunks and adds one new row ahead each time the player passes
/// nextZ.
/// </summary>
public class ChunkMover : MonoBehaviour
{
	public EditedObjectPool ChunkPool;
	public int ChunkLength;
	public int ChunkWidth;
	public int ChunkCount;
	public int ChunkCountWidth;
	
	public Transform PlayerTransform;
	public float chunkY;
	private float offsetX;

	public ObstacleSpawner obstacleSpawner;
	
	private float startX;
	private int nextZ;
	
	public bool autoInitialize;
	
	public void Start()
	{
		offsetX = transform.position.x;
		if(autoInitialize)
			StartGame();
	}
	
	public void StartGame()
	{
		// Centres the row on x: with 3 chunks 10 wide, startX is -10, giving chunks at -10, 0 and
		// 10 plus offsetX.
		startX = (((float)(ChunkCountWidth - 1) * (float)ChunkWidth) / 2.0f);
		startX *= -1.0f;
		
		ChunkPool.DisableAll();
		
		SpawnInitialChunks();
		// Set after the initial rows, so those rows were laid out from nextZ = 0.
		nextZ = ChunkLength;
	}
	
	void Update()
	{
		// Only one row is added per frame, even if the player passed several chunk lengths at
		// once.
		if(PlayerTransform.position.z > nextZ)
		{
			if(obstacleSpawner)
			{
				//Loop through each row of chunks, create it at X rows across
				for(int a = 0; a < ChunkCountWidth; a++)
				{
					// The new row goes ChunkCount - 1 lengths past nextZ, at the far end of the
					// visible chunks.
					obstacleSpawner.Spawn(ChunkPool.Instantiate(new Vector3(startX + (a * ChunkWidth) + offsetX, chunkY, nextZ + (ChunkLength * (ChunkCount - 1))), Quaternion.identity));
				}
			}
			else
			{
				for(int a = 0; a < ChunkCountWidth; a++)
				{
					ChunkPool.Instantiate(new Vector3(startX + (a * ChunkWidth) + offsetX, chunkY, nextZ + (ChunkLength * (ChunkCount - 1))), Quaternion.identity);
				}
			}
			
			nextZ += ChunkLength;
		}
	}
	
	//Use nextZ as cursor. Instantiate a number of ChunkLengths down range.
	private void SpawnInitialChunks()
	{
		//Loop through each row of chunks
		for(int a = -2; a < ChunkCount; a++)
		{
			//Loop through each chunk per row
			for(int b = 0; b < ChunkCountWidth; b++)
			{
				//if there is an obstacle spawner, spawn it through that
				//else spawn it through the empty chunk spawner.
				if(obstacleSpawner)
				{
					obstacleSpawner.Spawn(ChunkPool.Instantiate(new Vector3(startX + (b * ChunkWidth) + offsetX, chunkY, nextZ + (ChunkLength * a)), Quaternion.identity));
				}
				else
				{
					ChunkPool.Instantiate(new Vector3(startX + (b * ChunkWidth) + offsetX, chunkY, nextZ + (ChunkLength * a)), Quaternion.identity);
				}
			}
		}
	}
}
