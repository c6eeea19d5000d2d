/*
 * Inspector settings for one obstacle kind: spawn rule, pool, fixed x offset and frequency.
 */
using UnityEngine;

[System.Serializable]
public class Obstacle {	
	public SpawnRule spawnRule;
	
	public string prefabPoolName;
	public EditedObjectPool prefabPool;
	
	public float setXValue;
	
	public float frequency = 1.0f;
}
