using UnityEngine;
using System.Collections;

/// <summary>
/// Effect of a new link bomb falling onto its slot; it goes once landed.
/// </summary>
public class BombDrop : MonoBehaviour {

	public enum bombDropType {vertical, horizontal, simple, color}

	public bombDropType type;
	public Slot target;
	/// <summary>
	/// One sprite per bombDropType, when set.
	/// </summary>
	public Sprite[] sprites = new Sprite[0];
	public float height = 3f;
	public float duration = 0.3f;

	public void SetBombDrop(Slot slot, bombDropType t) {
		target = slot;
		type = t;
		SpriteRenderer r = GetComponent<SpriteRenderer>();
		if (r != null && (int)t < sprites.Length) r.sprite = sprites[(int)t];
	}

	public void StartBombDrop() {
		StartCoroutine(Drop());
	}

	IEnumerator Drop() {
		if (target != null) {
			Vector3 end = target.transform.position;
			Vector3 start = end + Vector3.up * height;
			for (float t = 0; t < duration && target != null; t += Time.deltaTime) {
				transform.position = Vector3.Lerp(start, end, t / duration);
				yield return 0;
			}
		}
		Destroy(gameObject);
	}
}
