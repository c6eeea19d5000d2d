/*
 * Serializable plain data for one lane, editable in the inspector when a component holds it.
 */
using System;
using UnityEngine;

[Serializable]
public class Lane
{
	public float goalSpeed;
	public Transform transform;
	public int direction;
	public int blockedAtZ;
	public float spawnWeight = 1.0f;
}
