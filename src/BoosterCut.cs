/*
 * Runs a one-shot cut booster. While it is enabled, board input is off. Once the session allows
 * waiting, the first chip the player taps has its slot's block and jelly crushed and one "cut"
 * item consumed. The chip is then thrown off by hand-stepped motion and destroyed, and the game
 * page is shown again.
 */
using UnityEngine;
using System.Collections;

public class BoosterCut : MonoBehaviour {
	/// <summary>
	/// Board input stays off for as long as this component is enabled, and OnDisable turns it back
	/// on; TurnController does nothing while ControlAssistant.main is null.
	/// </summary>
	protected virtual void OnEnable() {
		TurnController(false);
		this.StartCoroutine(Cut());
	}

	protected virtual void OnDisable() {
		TurnController(true);
	}

	protected virtual void TurnController(bool on) {
		if (ControlAssistant.main == null)
			return;

		ControlAssistant.main.enabled = on;
	}

	protected virtual IEnumerator Cut() {
		// Polls CanIWait every 0.1 s and starts reading taps only once it returns true.
		yield return this.StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f));

		Chip targetChip = null;

		while (true) {
			bool cutForPC = Input.GetMouseButtonDown(0);
			// With a mouse a tap counts on press; on touch screens it counts when the first touch
			// ends.
			bool cutForMobile = (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended);
			if (cutForPC || cutForMobile) {
				targetChip = ControlAssistant.main.GetChipFromTouch();
			}

			if (targetChip != null) {
				AudioAssistant.Shot("fruitOut");
				Slot slot = targetChip.parentSlot.slot;

				FieldAssistant.main.BlockCrush(slot.x, slot.y, true);
				FieldAssistant.main.JellyCrush(slot.x, slot.y);
				
				BonusManager.TakeItem("cut", 1);
				SessionAssistant.main.EventCounter();

				// Stays raised for the whole one-second flight and is lowered right after it.
				SessionAssistant.main.animate++;

				float t = 1f; // Flying time
				float velocity = 0f;
				Vector3 impuls = new Vector3(Random.Range(-3f, 3f), Random.Range(1f, 5f), 0f);

				SpriteRenderer sprite = targetChip.gameObject.GetComponent<SpriteRenderer>();
				sprite.sortingLayerName = "Foreground";

				// Each frame the chip moves by the random impulse and falls at a speed growing 20
				// units/s, so at t = 0.5 s it falls at about 10 units/s.
				while (t > 0f) {

					t -= Time.deltaTime;

					velocity += Time.deltaTime * 20f;
					velocity = Mathf.Min(velocity, 40f);

					targetChip.transform.position += impuls * Time.deltaTime;
					targetChip.transform.position -= Vector3.up * Time.deltaTime * velocity;

					yield return 0;
				}

				SessionAssistant.main.animate--;

				// Target counters are only kept for chips with id 0 or more.
				if (targetChip.id >= 0) {
					SessionAssistant.main.countOfEachTargetCount [targetChip.id]--;
				}

				if (targetChip.GetComponent<SugarChip> ()) {
					SessionAssistant.main.targetSugarDropsCount--;
				}

				Destroy(targetChip.gameObject);
				break;
			}

			yield return 0;
		}

		UIServerNix.main.ShowPage("GameUI");
	}
}
