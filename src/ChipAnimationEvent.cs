using UnityEngine;

/// <summary>
/// Sits on a chip's animated part and passes animation events on to the chip.
/// </summary>
public class ChipAnimationEvent : MonoBehaviour {

	public Chip chip;

	protected virtual void Awake () {
		chip = GetComponentInParent<Chip>();
	}
}
