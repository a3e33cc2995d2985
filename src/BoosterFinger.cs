/*
 * Turns a tapped plain chip into a simple bomb. Board input is disabled while this component is
 * enabled, and taps are read once the session allows waiting. The first tap on a chip with a
 * SimpleChip component places the powerup at that chip's slot.
 */
using UnityEngine;
using System.Collections;

public class BoosterFinger : MonoBehaviour {
	protected virtual void OnEnable() {
		TurnController(false);
		this.StartCoroutine(Finger());
	}

	protected virtual void OnDisable() {
		TurnController(true);
	}

	protected virtual void TurnController(bool on) {
		if (ControlAssistant.main == null)
			return;
		
		ControlAssistant.main.enabled = on;
	}

	protected virtual IEnumerator Finger() {
		yield return this.StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f));

		Chip targetChip = null;

		while (true) {
			bool fingerForPC = Input.GetMouseButtonDown(0);
			bool fingerForMobile = (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended);
			if (fingerForPC || fingerForMobile) {
				targetChip = ControlAssistant.main.GetChipFromTouch();
			}

			// Taps on any other chip are ignored, and polling goes on next frame.
			if (targetChip != null && targetChip.gameObject.GetComponent<SimpleChip>() != null)
			{
				Slot slot = targetChip.parentSlot.slot;
				FieldAssistant.main.AddPowerup(slot.x, slot.y, Powerup.SimpleBomb);

				SessionAssistant.main.EventCounter();
				break;
			}

			yield return 0;
		}

		// The "finger" item is consumed only after a bomb has been placed.
		BonusManager.TakeItem("finger", 1);

		UIServerNix.main.ShowPage("GameUI");
	}
}
