using UnityEngine;

// Stores which scenes should be loaded for which missions.

public class MissionsBuilder : MonoBehaviour
{
	public StageManager baseFallDownTraffic;
	public StageManager[] altStageManagers;
	public SceneDefinition[] sceneDefinitions;
	int missionCount = 20;
	float maxDifficulty = 10;
	
	void UseVariables ()
	{
		missionCount = missionCount + (int)maxDifficulty;
		maxDifficulty = missionCount + 1;
	}
}
