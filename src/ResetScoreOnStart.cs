/*
 * Sets the global score and kill count to zero when this object starts.
 */
using UnityEngine;

public class ResetScoreOnStart : MonoBehaviour
{
	void Start()
	{
		GlobalScore.Score = 0;
		GlobalScore.Kills = 0;
	}
}
