using UnityEngine;

/// <summary>
/// A short flash stretched between two objects, from the "Lightning" prefab. It follows both ends
/// and goes after its lifetime.
/// </summary>
public class Lightning : MonoBehaviour {

	public Transform start;
	public Transform end;
	public int segments = 1;
	public float lifetime = 0.3f;

	public static Lightning CreateLightning(int segments, Transform start, Transform end, Color color) {
		Lightning l = ContentAssistant.main.GetItem("Lightning").GetComponent<Lightning>();
		l.segments = segments;
		l.start = start;
		l.end = end;
		l.GetComponent<SpriteRenderer>().color = color;
		l.Place();
		return l;
	}

	void Update() {
		lifetime -= Time.deltaTime;
		if (lifetime <= 0 || start == null || end == null) {
			Destroy(gameObject);
			return;
		}
		Place();
	}

	/// <summary>
	/// Centre between the ends, x scale the distance, turned to point from start to end.
	/// </summary>
	void Place() {
		Vector3 d = end.position - start.position;
		transform.position = (start.position + end.position) / 2f;
		transform.localScale = new Vector3(d.magnitude, 1f, 1f);
		transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
	}
}
