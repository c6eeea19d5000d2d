using UnityEngine;

/// <summary>
/// Holds the stage settings handed in by PassData; the defaults apply until it is called.
/// </summary>
public class StageManager : MonoBehaviour 
{
	public GameObject loadBearingObject;
	
	private SceneDefinition sceneDefinition;
	
	//Pass some data for Stage Generation.
	private int difficulty = 1;
	private float timeLength = 5.0f;
	
	public void PassData(int diffic, float timeLen, SceneDefinition sceneDef)
	{
		difficulty = diffic;
		timeLength = timeLen;
		sceneDefinition = sceneDef;
	}
	
	//Called from UI for display purposes
	public float GetLengthOfTime()
	{
		return timeLength;
	}
	
	public int GetDifficulty()
	{
		return difficulty;
	}
	
	/// <summary>
	/// Throws if PassData has not supplied a scene definition yet.
	/// </summary>
	public Lane[] GetLanes()
	{
		return sceneDefinition.laneContainer.Lanes;
	}
}
