/*
 * Runs the switch booster. After the session allows waiting, it turns on forced swapping, and in
 * IsSame games it lets the player pick two chips, which are then swapped. In either case it waits
 * until the board registers the change, then consumes one "switch" item and shows the game page.
 */
using UnityEngine;
using System.Collections;

public class BoosterSwitch : MonoBehaviour {
	protected virtual void OnEnable() {
		this.StartCoroutine(Switch());
	}

	/// <summary>
	/// Clears both flags in case the coroutine is stopped before it resets them itself.
	/// </summary>
	protected virtual void OnDisable() {
		ControlAssistant.main.waitingforbonustap = false;
		AnimationAssistant.main.forceSwap = false;
	}

	protected virtual IEnumerator Switch() {

		yield return this.StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f));


		// Snapshots taken before any swap, compared below to detect when the swap has been
		// processed.
		int currentEventCount = SessionAssistant.main.eventCount;
		int currentMovesCount = SessionAssistant.main.movesCount;
		AnimationAssistant.main.forceSwap = true;

		if (GameTypeManager.Instance.IsSame) {
		
			ControlAssistant.main.waitingforbonustap = true;
		
			Chip targetChipA = null;
			Chip targetChipB = null;
		
		
			while (targetChipA == null) {
		
				bool switchPC = Input.GetMouseButtonDown(0);
				bool switchMbl = (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended);
				if (switchPC || switchMbl) {
					targetChipA = ControlAssistant.main.GetChipFromTouch();
				}
		
				if (targetChipA != null) {
					// A chip with id -1, or one whose slot holds a Branch, can't be picked; the
					// pick is reset and polling continues.
					if (targetChipA.id == -1 || targetChipA.parentSlot.GetComponentInChildren<Branch>() ) {
						targetChipA = null;
					}
				}
		
				yield return 1;
			}
		
			// The second pick must differ from the first, so tapping chip A again is ignored.
			while (targetChipB == null || targetChipB == targetChipA) {
		
				targetChipA.transform.localScale = Vector3.one;
		
		
				if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) {
					targetChipB = ControlAssistant.main.GetChipFromTouch();
				}
		
				if (targetChipB != null) {
					if (targetChipB.id == -1 || targetChipB.parentSlot.GetComponentInChildren<Branch>() ) {
						targetChipB = null;
					}
				}
		
				yield return 1;
			}
		
			AnimationAssistant.main.SwapTwoItem(targetChipB, targetChipA);
			Weed.lastSwapWithCrush = SessionAssistant.main.eventCount;
		
			// Keeps waiting while either counter is unchanged, so both must have advanced.
			while (currentEventCount == SessionAssistant.main.eventCount || currentMovesCount == SessionAssistant.main.movesCount) {
				yield return 0;
			}
			
			ControlAssistant.main.waitingforbonustap = false;
		
		
		} else {
		
			while (currentEventCount == SessionAssistant.main.eventCount || currentMovesCount == SessionAssistant.main.movesCount) {
				yield return 0;
			}
		
		}


		AnimationAssistant.main.forceSwap = false;
		// Runs only after both counters have moved, so it can't satisfy the wait above.
		SessionAssistant.main.movesCount++;

		BonusManager.TakeItem("switch", 1);

		UIServerNix.main.ShowPage("GameUI");
	}
}
