using UnityEngine;
using System.Collections;

/// <summary>
/// Swaps, teleports and explosion pushes of chips.
/// </summary>
public class AnimationAssistant : MonoBehaviour {

	public static AnimationAssistant main;

	/// <summary>The next swap counts even when it matches nothing.</summary>
	public bool forceSwap;

	protected virtual void Awake () {
		main = this;
	}

	/// <summary>
	/// Trades the slots of a and b at once, with no animation.
	/// </summary>
	public void SwapTwoItemNow (Chip a, Chip b) {
		SlotForChip sa = a.parentSlot, sb = b.parentSlot;
		sa.SetChip(b);
		sb.SetChip(a);
		a.transform.localPosition = Vector3.zero;
		b.transform.localPosition = Vector3.zero;
	}

	public void SwapTwoItem (Chip a, Chip b) {
		StartCoroutine(SwapTwoItemRoutine(a, b));
	}

	/// <summary>
	/// The chips slide to each other's place; a swap that makes no line (and sets off no bomb)
	/// slides back. A kept swap spends a move.
	/// </summary>
	IEnumerator SwapTwoItemRoutine (Chip a, Chip b) {
		SessionAssistant session = SessionAssistant.main;
		if (!a || !b || !a.parentSlot || !b.parentSlot || !session.CanIMatch() || !session.CanSwap(a.parentSlot.slot, b.parentSlot.slot)) {
			AudioAssistant.Shot("blocked");
			yield break;
		}
		session.animate++;
		SlotForChip sa = a.parentSlot, sb = b.parentSlot;
		sa.SetChip(b);
		sb.SetChip(a);
		yield return StartCoroutine(WaitArrival(a, b));
		bool bomb = a.chipType.EndsWith("Bomb") || b.chipType.EndsWith("Bomb");
		bool matched = false;
		foreach (SessionAssistant.Solution s in session.FindSolutions())
			if (s.chips.Contains(a) || s.chips.Contains(b)) matched = true;
		if (matched || bomb || forceSwap) {
			session.movesCount--;
			session.swapEvent++;
			session.EventCounter();
			if (session.tutorialMove != null) ControlAssistant.main.StopMatchTutorial();
			if (!matched && bomb) {
				if (a.chipType == "ColorBomb") a.id = b.id;
				if (b.chipType == "ColorBomb") b.id = a.id;
				foreach (Chip c in new[] { a, b })
					if (c.chipType.EndsWith("Bomb")) { c.SetScore(1); c.DestroyChip(); }
			}
		} else {
			AudioAssistant.Shot("blocked");
			sa.SetChip(a);
			sb.SetChip(b);
			yield return StartCoroutine(WaitArrival(a, b));
		}
		session.animate--;
	}

	IEnumerator WaitArrival (Chip a, Chip b) {
		yield return 0;
		while ((a && a.move) || (b && b.move)) yield return 0;
	}

	/// <summary>
	/// Pushes the chips within radius away from center; they slide back to their slots.
	/// </summary>
	public void Explode (Vector3 center, float radius, float force) {
		foreach (Chip c in FindObjectsOfType<Chip>()) {
			Vector3 d = c.transform.position - center;
			if (d.magnitude == 0 || d.magnitude > radius) continue;
			c.impulse += d.normalized * force * (1f - d.magnitude / radius) * 0.3f;
		}
	}

	/// <summary>
	/// Moves the chip into target, entering from just above it.
	/// </summary>
	public void TeleportChip (Chip chip, Slot target) {
		target.SetChip(chip);
		chip.transform.position = target.transform.position + Vector3.up * FieldAssistant.main.cellSize;
	}
}
