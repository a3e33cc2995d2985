using UnityEngine;

/// <summary>
/// A wall on the lower edge of its slot: chips neither fall nor swap across it.
/// </summary>
public class Wall : MonoBehaviour {

	public Slot slot;
}
