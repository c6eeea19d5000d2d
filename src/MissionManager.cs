/*
 * Runs a mission as a sequence of stages. Each stage prefab is instantiated and given its
 * difficulty, its duration and the scene definition, and a stage ends when its load-bearing object
 * is gone. BeginMission must run first: it finds the game controller and the progress bar and sums
 * the stage durations. StageEnded removes the pie-chart objects and the stage instance, then
 * spawns the next stage or calls GameOver(true) after the last one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StageContainer
{
public StageManager stageManager;
public int difficultyLevel = 1;
public float lengthOfTime = 20.0f;
}

public class MissionManager : MonoBehaviour
{
public int id;
public SceneDefinition sceneDefinition;
public StageContainer[] Stages;
public bool largeMissionButton;
public string instructions;

int currentStage;
GameObject currentLoadBearer;
GameObject stageInstanceReference;
UIProgressBar levelProgressBar;
float totalLevelLength;
float currentLevelProgress;
DODGameController gameController;

public void BeginMission ()
{
	gameController = GameObject.Find(". GameController").GetComponent<DODGameController>();
	levelProgressBar = GameObject.Find("LevelProgress").GetComponent<UIProgressBar>();

	// The bar's denominator is the sum of all stage lengths, so stages of 20 and 30 seconds give
	// 50.
	totalLevelLength = currentLevelProgress = 0;
	foreach (StageContainer container in Stages)
		totalLevelLength += container.lengthOfTime;

	currentStage = 0;
	SpawnStage(currentStage);
}

public void StageEnded ()
{
	PieChartProgress[] ProgressBars = (PieChartProgress[])FindObjectsOfType(typeof (PieChartProgress));
	foreach (PieChartProgress pBar in ProgressBars)
		Destroy(pBar.gameObject);
	
	Destroy(stageInstanceReference);

	if (currentStage < Stages.Length-1)
	{
		currentStage++;
		SpawnStage(currentStage);
	}
	
	else
	{
		gameController.GameOver(true);
		Debug.Log("Mission Over");	
	}
}

void SpawnStage (int stageID)
{
	// Both callers pass currentStage, so indexing by it picks the requested stage.
	stageInstanceReference = (GameObject)Instantiate(Stages[currentStage].stageManager.gameObject);

	StageManager stageSetup = stageInstanceReference.GetComponent<StageManager>();
	stageSetup.PassData(Stages[currentStage].difficultyLevel, Stages[currentStage].lengthOfTime, sceneDefinition);
	
	currentLoadBearer = stageSetup.loadBearingObject;
	StartCoroutine(CheckLoadBearer());
	
	StartCoroutine(LevelProgressBar(Stages[currentStage].lengthOfTime));
}

IEnumerator CheckLoadBearer ()
{
	while (true)
	{
		yield return null;
		// A destroyed UnityEngine.Object tests false, so destroying the load bearer ends the
		// stage. The yield break stops this watcher, so StageEnded runs once for each stage.
		if (!currentLoadBearer)
		{
			StageEnded();
			yield break;
		}
	}
}

IEnumerator LevelProgressBar (float lengthOfTime)
{
	float t = 0;

	while (t < lengthOfTime)
	{
		t += Time.deltaTime;
		currentLevelProgress += Time.deltaTime;
		// Progress carries across stages: after a 20-second stage in a 50-second mission, the next
		// stage starts the bar at 0.4.
		levelProgressBar.Value = currentLevelProgress/totalLevelLength;
		
		yield return null;
	}
}
}
