using UnityEngine;

/// <summary>
/// A block with one to three levels, crushed by matches beside it and by bombs.
/// </summary>
public class Block : BlockInterface {

	public int level = 1;

	public override void BlockCrush () {
		if (!FirstHit()) return;
		level--;
		if (level > 0) {
			transform.localScale *= 0.85f;
			return;
		}
		SessionAssistant.main.blocksLeft--;
		Remove();
	}

	public override bool CanBeCrushedByNearSlot () {
		return true;
	}
}
