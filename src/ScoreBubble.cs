using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The points a chip scored, rising from it for a moment (the "ScoreBubble" prefab). The text takes
/// the chip's colour.
/// </summary>
public class ScoreBubble : MonoBehaviour {

	public int score;
	public float lifetime = 0.8f;
	public Color[] colors = new Color[0];

	public static void Bubbling(int score, Transform parent, int id) {
		ScoreBubble b = ContentAssistant.main.GetItem("ScoreBubble", parent.position).GetComponent<ScoreBubble>();
		b.score = score;
		Text t = b.GetComponentInChildren<Text>();
		t.text = score.ToString();
		if (id >= 0 && id < b.colors.Length) t.color = b.colors[id];
	}

	void Update() {
		transform.position += Vector3.up * Time.deltaTime;
		lifetime -= Time.deltaTime;
		if (lifetime <= 0) Destroy(gameObject);
	}
}
