/*
 * Each instance adds itself to a shared static list on Start and shows either its available or its
 * unavailable items, depending on Main.HasNextLevel. CheckShowSkipButton checks all registered
 * instances again.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextLevelAvailableCheck : MonoBehaviour {
	public List<GameObject> availableStateItems = new List<GameObject>();
	public List<GameObject> unAvailableStateItems = new List<GameObject>();

	private static List<NextLevelAvailableCheck> items = new List<NextLevelAvailableCheck>();

	void Start () {
		items.Add(this);
		CheckShow();
	}
	
	void Update () {
		
	}

	public void CheckShow() {
		bool hasLevel = Main.HasNextLevel();
		UnlockTypePanel.ToggleOjectActive(availableStateItems, hasLevel);
		UnlockTypePanel.ToggleOjectActive(unAvailableStateItems, !hasLevel);

	}

	public static void CheckShowSkipButton() {
		for (int i = 0; i < items.Count; i++) {
			// Destroyed Unity objects compare equal to null and are removed. The i-- keeps the
			// entry that shifts into slot i from being skipped.
			if (items[i] != null) {
				items[i].CheckShow();
			} else {
				items.RemoveAt(i);
				i--;
			}
		}
	}
}
