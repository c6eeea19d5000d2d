using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts what a scene still has to load. Each report sends LoadingPercentageChanged(loaded / total)
/// to every delegate, and LoadingDone once everything added so far has loaded.
/// </summary>
public static class LoadingManager {
	public static List<GameObject> delegates = new List<GameObject>();
	
	private static int total;
	private static int loaded;
	
	public static void Reset() {
		delegates.Clear();
		total = 0;
		loaded = 0;
	}
	
	public static void AddObject(int count) {
		total += count;
	}
	
	public static void ObjectLoaded(int count) {
		bool wasDone = loaded >= total;
		loaded += count;
		float percentage = total > 0 ? Mathf.Min(1f, (float)loaded / total) : 1f;
		
		foreach (GameObject receiver in delegates) {
			if (receiver) receiver.SendMessage("LoadingPercentageChanged", percentage, SendMessageOptions.DontRequireReceiver);
		}
		// Sent once each time the count catches up with the total.
		if (loaded >= total && !wasDone) {
			foreach (GameObject receiver in delegates) {
				if (receiver) receiver.SendMessage("LoadingDone");
			}
		}
	}
}
