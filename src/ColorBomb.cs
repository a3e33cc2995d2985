/*
 * Marks its chip as "ColorBomb"; destroying it gathers the cells of every other chip sharing its
 * id and hands them, with the bomb chip, to SimpleBomb.Blow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A bomb that clears every chip of its own colour.
/// </summary>
public class ColorBomb : MonoBehaviour {

	public Chip chip;

	protected virtual void Awake () {
		chip = GetComponent<Chip>();
		chip.chipType = "ColorBomb";
	}

	protected virtual IEnumerator DestroyChipFunction () {
		AudioAssistant.Shot("ColorBombCrush");
		List<int2> cells = new List<int2>();
		FieldAssistant.Field f = FieldAssistant.main.field;
		for (int x = 0; x < f.width; x++)
			for (int y = 0; y < f.height; y++) {
				Slot s = FieldAssistant.main.GetSlot(x, y);
				// The id compared here can be the swap partner's, since a colour bomb swapped
				// without a match takes that id first.
				if (s && s.GetChip() && s.GetChip() != chip && s.GetChip().id == chip.id) cells.Add(new int2(x, y));
			}
		return SimpleBomb.Blow(chip, cells, true);
	}
}
