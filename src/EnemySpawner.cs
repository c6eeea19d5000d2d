/*
 * Reparents the shared enemy under this spawner and restores its stored local pose. It gives the
 * enemy this object as its transform and load bearer, and sets its health from the stage
 * difficulty. The enemy is inactive while these changes are made.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	public StageManager stageManager;
	
	void Start ()
	{
		DriveOrDie.enemyInstance.SetActive(false);
		
		BikeAIRaycastAnimator ai = DriveOrDie.enemyInstance.GetComponent<BikeAIRaycastAnimator>();
		DriveOrDie.enemyInstance.transform.parent = transform;
		DriveOrDie.enemyInstance.transform.localPosition = ai.myLocalPosition;
		DriveOrDie.enemyInstance.transform.rotation = Quaternion.Euler(ai.myEuler);
		
		ai.myTransform = transform;
		ai.SetLoadBearer(gameObject);
		
		// Setting up the health
		int difficulty = stageManager.GetDifficulty();
		int newHealth = 3;
		// Difficulty 9 gives 18 health, 6 gives 8, and 5 or below gives 4.
		if (difficulty > 8)
			newHealth = difficulty * 2;
		else if (difficulty > 5)
			newHealth = difficulty+2;
		else
			newHealth = 4;
		
		ai.health = newHealth;
		
		DriveOrDie.enemyInstance.SetActive(true);
	}
}
