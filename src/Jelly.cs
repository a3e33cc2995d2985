using UnityEngine;

/// <summary>
/// A layer under a slot's chips, one or two levels, crushed when a chip dies on it.
/// </summary>
public class Jelly : MonoBehaviour {

	public Slot slot;
	public int level = 1;

	int crushEvent = -1;

	public void JellyCrush () {
		if (crushEvent == SessionAssistant.main.eventCount) return;
		crushEvent = SessionAssistant.main.eventCount;
		level--;
		if (level > 0) {
			transform.localScale *= 0.85f;
			return;
		}
		SessionAssistant.main.jelliesLeft--;
		if (slot.jelly == this) slot.jelly = null;
		Destroy(gameObject);
	}
}
