using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Covers a chip like a block; after a move that crushed no weed, one weed spreads to a plain chip
/// beside it.
/// </summary>
public class Weed : BlockInterface {

	/// <summary>Session event of the last weed crush.</summary>
	public static int lastSwapWithCrush;

	public override void BlockCrush () {
		if (!FirstHit()) return;
		lastSwapWithCrush = SessionAssistant.main.eventCount;
		Remove();
	}

	public override bool CanBeCrushedByNearSlot () {
		return true;
	}

	/// <summary>
	/// Spreads a random weed onto a neighbouring slot holding a plain chip and no block.
	/// </summary>
	public static void Grow () {
		List<Slot> targets = new List<Slot>();
		foreach (Weed w in FindObjectsOfType<Weed>()) {
			if (!w.slot || w.slot.block != w) continue;
			foreach (Side side in Utils.straightSides) {
				Slot s = FieldAssistant.main.GetNearSlot(w.slot.x, w.slot.y, side);
				if (s && !s.GetBlock() && s.GetChip() && s.GetChip().chipType == "SimpleChip" && !s.IsChipWithStone()) targets.Add(s);
			}
		}
		if (targets.Count > 0) FieldAssistant.main.AddBlock(targets[Random.Range(0, targets.Count)], "Weed", 1);
	}
}
