/*
 * Marks its chip as a CrossBomb and, in DestroyChipFunction, collects every cell of that chip's
 * row and column and passes them to SimpleBomb.Blow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A bomb that clears its row and its column.
/// </summary>
public class CrossBomb : MonoBehaviour {

	public Chip chip;

	protected virtual void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "CrossBomb";
	}

	protected virtual IEnumerator DestroyChipFunction () {
		AudioAssistant.Shot("CrossBombCrush");
		List<int2> cells = new List<int2>();
		Slot s = chip.parentSlot.slot;
		FieldAssistant.Field f = FieldAssistant.main.field;
		// On a 7 by 9 field, the two loops add 7 row cells and then 9 column cells.
		for (int x = 0; x < f.width; x++) cells.Add(new int2(x, s.y));
		for (int y = 0; y < f.height; y++) cells.Add(new int2(s.x, y));
		return SimpleBomb.Blow(chip, cells, false);
	}
}
