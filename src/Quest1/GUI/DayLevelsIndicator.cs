/*
 * Counts the not-completed day levels for DateTime.Now once, on Start, and writes that number into
 * countText.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Quest1.GUI {
	public class DayLevelsIndicator : MonoBehaviour {
		public Text countText;

		void Start () {
			int notCompleted = ResourceManagerBehaviour.levelManager.GetNotCompletedDayLevelsByDay (DateTime.Now);
			// A count of zero deactivates the whole indicator instead of showing 0.
			if (notCompleted == 0) {
				gameObject.SetActive (false);
			} else {
				countText.text = notCompleted.ToString ();
			}
		}
	}
}
