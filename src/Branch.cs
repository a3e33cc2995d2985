using UnityEngine;

/// <summary>
/// Holds its chip in place; the chip still matches, and its match breaks the branch instead.
/// </summary>
public class Branch : BlockInterface {

	public override void BlockCrush () {
		if (!FirstHit()) return;
		SessionAssistant.main.branchesLeft--;
		Remove();
	}

	public override bool CanBeCrushedByNearSlot () {
		return false;
	}
}
