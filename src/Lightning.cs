using UnityEngine;

/// <summary>
/// A short flash stretched between two objects, from the "Lightning" prefab when the content
/// assistant has one. It follows both ends and goes after its lifetime.
/// </summary>
public class Lightning : MonoBehaviour {

	public Transform start;
	public Transform end;
	public int segments = 1;
	public float lifetime = 0.3f;

	public static Lightning CreateLightning(int segments, Transform start, Transform end, Color color) {
		GameObject go = null;
		if (ContentAssistant.main != null && ContentAssistant.main.prefabs.Exists(p => p != null && p.name == "Lightning"))
			go = ContentAssistant.main.GetItem("Lightning");
		else
			go = new GameObject("Lightning");
		Lightning l = go.GetComponent<Lightning>();
		if (l == null) l = go.AddComponent<Lightning>();
		l.segments = segments;
		l.start = start;
		l.end = end;
		SpriteRenderer r = go.GetComponent<SpriteRenderer>();
		if (r != null) r.color = color;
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
		if (start == null || end == null) return;
		Vector3 d = end.position - start.position;
		transform.position = (start.position + end.position) / 2f;
		transform.localScale = new Vector3(d.magnitude, 1f, 1f);
		transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
	}
}
