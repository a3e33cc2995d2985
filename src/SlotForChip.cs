using UnityEngine;

/// <summary>
/// The part of a slot that holds a chip.
/// </summary>
public class SlotForChip : MonoBehaviour {

	public Chip chip;

	Slot mSlot;

	public Slot slot {
		get {
			if (!mSlot) mSlot = GetComponent<Slot>();
			return mSlot;
		}
	}

	public Chip GetChip () {
		return chip;
	}

	/// <summary>
	/// Takes c from its former slot; the chip keeps its world position and slides here.
	/// </summary>
	public void SetChip (Chip c) {
		if (c.parentSlot && c.parentSlot != this && c.parentSlot.chip == c) c.parentSlot.chip = null;
		chip = c;
		c.parentSlot = this;
		c.transform.parent = transform;
		if (FieldAssistant.main.field != null) FieldAssistant.main.field.chips[slot.x, slot.y] = c.id;
	}
}
