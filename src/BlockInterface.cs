using UnityEngine;

/// <summary>
/// Something covering a slot: the chip under it can neither move nor match.
/// </summary>
public abstract class BlockInterface : MonoBehaviour {

	public Slot slot;

	int crushEvent = -1;

	public abstract void BlockCrush ();

	public abstract bool CanBeCrushedByNearSlot ();

	/// <summary>
	/// True on the first hit of the current session event, so one event crushes a block once.
	/// </summary>
	protected bool FirstHit () {
		if (crushEvent == SessionAssistant.main.eventCount) return false;
		crushEvent = SessionAssistant.main.eventCount;
		return true;
	}

	/// <summary>
	/// Frees the slot and removes the block.
	/// </summary>
	protected void Remove () {
		if (slot && slot.block == this) slot.block = null;
		AudioAssistant.Shot("ChipCrush");
		Destroy(gameObject);
	}
}
