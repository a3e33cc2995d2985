/*
 * Shuffles the board once per activation and consumes one "shake" item after the shuffle finishes.
 */
using UnityEngine;
using System.Collections;

public class BoosterShake : MonoBehaviour {
	/// <summary>
	/// Static, so it blocks overlapping shakes across all instances.
	/// </summary>
	public static bool busy = false;

	public virtual void BoosterActivate() {
		if (busy) return;
		this.StartCoroutine(Shaking());
	}

	/// <summary>
	/// Disabling stops the coroutine, so the flag is cleared here as well.
	/// </summary>
	void OnDisable() { busy = false; }

	protected virtual IEnumerator Shaking() {
		busy = true;

		if (GameTypeManager.Instance.isLinkGame ()) {
			ControlAssistant.main.waitingForShuffle = true;
		}

		yield return this.StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f));

		yield return this.StartCoroutine(SessionAssistant.main.Shuffle(true));

		BonusManager.TakeItem("shake", 1);

		busy = false;

		if (GameTypeManager.Instance.isLinkGame ()) {
			ControlAssistant.main.waitingForShuffle = false;
		}
	}
}
