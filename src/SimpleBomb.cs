using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A bomb that clears the eight cells around it.
/// </summary>
public class SimpleBomb : MonoBehaviour {

	public Chip chip;

	protected virtual void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleBomb";
	}

	protected virtual IEnumerator DestroyChipFunction () {
		AudioAssistant.Shot("CrossBombCrush");
		List<int2> cells = new List<int2>();
		Slot s = chip.parentSlot.slot;
		for (int x = -1; x <= 1; x++)
			for (int y = -1; y <= 1; y++)
				cells.Add(new int2(s.x + x, s.y + y));
		return Blow(chip, cells, false);
	}

	/// <summary>
	/// Shared by the bombs (scored by what set them off): leaves the slot, hits every cell listed (but its own) and dies.
	/// </summary>
	public static IEnumerator Blow (Chip chip, List<int2> cells, bool lightning) {
		chip.Hold(true);
		int sx = chip.parentSlot.slot.x, sy = chip.parentSlot.slot.y;
		chip.ParentRemove();
		if (lightning)
			foreach (int2 c in cells) {
				Slot s = FieldAssistant.main.GetSlot(c.x, c.y);
				if (s && s.GetChip()) Lightning.CreateLightning(3, chip.transform, s.GetChip().transform, Chip.colors[Mathf.Clamp(chip.id, 0, Chip.colors.Length - 1)]);
			}
		yield return new WaitForSeconds(0.15f);
		foreach (int2 c in cells)
			if (c.x != sx || c.y != sy) chip.KillCell(c.x, c.y);
		FieldAssistant.main.BlockCrush(sx, sy, false);
		FieldAssistant.main.JellyCrush(sx, sy);
		AnimationAssistant.main.Explode(chip.transform.position, 3, 5);
		yield return chip.StartCoroutine(SimpleChip.Shrink(chip.transform, 0.15f));
		chip.Hold(false);
		Destroy(chip.gameObject);
	}
}
