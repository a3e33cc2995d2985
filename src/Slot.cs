using UnityEngine;

/// <summary>
/// A cell of the board, named "Slot_{x}x{y}" (y = 0 at the bottom). Its chip, block, jelly and
/// wall are child objects.
/// </summary>
public class Slot : MonoBehaviour {

	public int x;
	public int y;
	/// <summary>Chips may fall into and out of this cell.</summary>
	public bool gravity = true;
	public bool teleportTarget;
	public Slot parentTeleport;
	public bool generator;
	public BlockInterface block;
	public Jelly jelly;
	/// <summary>A wall on the lower edge: nothing falls or swaps across it.</summary>
	public Wall wall;

	SlotForChip mSlotForChip;

	public SlotForChip slotForChip {
		get {
			if (!mSlotForChip) mSlotForChip = GetComponent<SlotForChip>();
			return mSlotForChip;
		}
	}

	public Chip GetChip () {
		return slotForChip ? slotForChip.chip : null;
	}

	public void SetChip (Chip c) {
		slotForChip.SetChip(c);
	}

	public BlockInterface GetBlock () {
		return block;
	}

	public Jelly GetJelly () {
		return jelly;
	}

	public bool IsChipWithStone () {
		Chip c = GetChip();
		return c && c.GetComponent<StoneChip>();
	}
}
