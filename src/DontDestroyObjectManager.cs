using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps objects across scene loads and remembers them, so the title screen can destroy them all
/// before the game scene loads.
/// </summary>
public static class DontDestroyObjectManager {

	static List<GameObject> objects = new List<GameObject>();

	public static void DontDestroyOnLoad(GameObject obj) {
		Object.DontDestroyOnLoad(obj);
		objects.Add(obj);
	}

	public static void DestroyAll() {
		foreach (GameObject obj in objects) {
			// Already destroyed objects compare equal to null.
			if (obj != null) {
				Object.Destroy(obj);
			}
		}
		objects.Clear();
	}
}
