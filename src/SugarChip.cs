using UnityEngine;
using System.Collections;

/// <summary>
/// A chip that neither matches nor breaks; reaching the bottom slot of its column it drops out of
/// the board and counts towards the SugarDrop target.
/// </summary>
public class SugarChip : MonoBehaviour {

	public Chip chip;

	protected virtual void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "SugarChip";
		chip.destroyable = false;
	}

	protected virtual void Update () {
		if (!chip.parentSlot || chip.move || chip.destroing || !SessionAssistant.main.CanIGravity()) return;
		Slot s = chip.parentSlot.slot;
		if (FieldAssistant.main.GetNearSlot(s.x, s.y, Side.Bottom)) return;
		StartCoroutine(DropOut());
	}

	IEnumerator DropOut () {
		chip.destroing = true;
		chip.Hold(true);
		SessionAssistant.main.targetSugarDropsCount--;
		AudioAssistant.Shot("fruitOut");
		chip.SetScore(5);
		chip.ParentRemove();
		for (float t = 0; t < 0.4f; t += Time.deltaTime) {
			transform.position += Vector3.down * Time.deltaTime * 6f;
			yield return 0;
		}
		Destroy(gameObject);
	}
}
