/*
 * Shows only the booster buttons that apply to the current level's limitation, using a
 * limitation-to-button table built once from the children in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

[RequireComponent(typeof(GridLayoutGroup))]
public class BoosterList : MonoBehaviour
{
	protected List<KeyValuePair<Limitation, Transform>> limitationPairs = new List<KeyValuePair<Limitation, Transform>>();

	protected virtual void Awake() {
		Initialize();
	}

	protected virtual void Initialize() {
		foreach (Transform child in transform)
		{
			BoosterButton btn = child.GetComponent<BoosterButton>();

			// A button listed under several limitations gets one pair per entry. Every child must
			// carry a BoosterButton.
			foreach (var limitation in btn.limitationMask) {
				limitationPairs.Add(new KeyValuePair<Limitation, Transform>(limitation, child));
			}
		}
	}

	protected virtual void OnEnable() {
		Refresh();
	}

	protected virtual void Refresh() {
		if (LevelProfile.main == null)
			return;

		// All buttons are hidden first, so a button with no matching pair stays hidden. With no
		// LevelProfile, visibility is left as it was.
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}

		foreach (KeyValuePair<Limitation, Transform> pair in limitationPairs)
		{
			if (pair.Key == LevelProfile.main.limitation) {
				pair.Value.gameObject.SetActive(true);
			}
		}

	}
}
