/*
 * Each frame while gravity is allowed, this moves the slot's chip one cell down, straight when it
 * can and aslant otherwise; SetChip makes the move.
 */
using UnityEngine;

/// <summary>
/// Drops the slot's chip into the slot below, or aslant into a lower slot that nothing above can fill.
/// </summary>
public class SlotGravity : MonoBehaviour {

	public Slot slot;

	protected virtual void Awake () {
		slot = GetComponent<Slot>();
	}

	protected virtual void Update () {
		if (!SessionAssistant.main.CanIGravity()) return;
		Chip c = slot.GetChip();
		// A wall on this slot's lower edge blocks both the straight and the aslant fall.
		if (!c || c.destroing || !CanLeave(slot) || slot.wall) return;
		Slot below = FieldAssistant.main.GetNearSlot(slot.x, slot.y, Side.Bottom);
		if (CanEnter(below)) {
			below.SetChip(c);
			return;
		}
		// Bottom-left is tried before bottom-right.
		foreach (Side side in new Side[] {Side.BottomLeft, Side.BottomRight}) {
			Slot d = FieldAssistant.main.GetNearSlot(slot.x, slot.y, side);
			if (CanEnter(d) && !FedFromAbove(d)) {
				d.SetChip(c);
				return;
			}
		}
	}

	static bool CanLeave (Slot s) {
		return s && s.gravity && !s.GetBlock();
	}

	static bool CanEnter (Slot s) {
		return s && s.gravity && !s.GetChip() && !s.GetBlock();
	}

	static bool FedFromAbove (Slot s) {
		// Climbs the column recursively; a wall under the slot above breaks the chain.
		if (s.generator || s.teleportTarget) return true;
		Slot a = FieldAssistant.main.GetNearSlot(s.x, s.y, Side.Top);
		return a && !a.wall && CanLeave(a) && (a.GetChip() || FedFromAbove(a));
	}
}
