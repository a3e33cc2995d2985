using UnityEngine;
using System.Collections;

/// <summary>
/// A plain coloured chip; it shrinks away when destroyed, holding the session's matching count.
/// </summary>
public class SimpleChip : MonoBehaviour {

	public Chip chip;

	bool mMatching;

	public bool matching {
		get { return mMatching; }
		set {
			if (value == mMatching) return;
			mMatching = value;
			if (mMatching) SessionAssistant.main.matching++;
			else SessionAssistant.main.matching--;
		}
	}

	protected virtual void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleChip";
	}

	protected virtual void OnDestroy () {
		matching = false;
	}

	protected virtual IEnumerator DestroyChipFunction () {
		matching = true;
		AudioAssistant.Shot("ChipCrush");
		yield return StartCoroutine(Shrink(transform, 0.15f));
		// A Link super bomb stays until its BoomDatSuperBomb has struck.
		if (chip.BombC || chip.BombH > 0 || chip.BombV > 0 || chip.BombS > 0) yield return new WaitForSeconds(0.3f);
		matching = false;
		chip.ParentRemove();
		Destroy(gameObject);
	}

	/// <summary>
	/// Scales t down to nothing over the given seconds.
	/// </summary>
	public static IEnumerator Shrink (Transform t, float seconds) {
		Vector3 s0 = t.localScale;
		for (float k = 0; k < seconds && t; k += Time.deltaTime) {
			t.localScale = s0 * (1f - k / seconds);
			yield return 0;
		}
	}
}
