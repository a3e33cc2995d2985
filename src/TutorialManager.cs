using UnityEngine;
using System.Collections;

/// <summary>
/// The first levels' tutorial: tells whether the level has one and moves the hand over the move to
/// play.
/// </summary>
public class TutorialManager : MonoBehaviour {

	public static TutorialManager Instance;

	public Transform tutoHand;
	/// <summary>
	/// Levels (from the first) that have a tutorial.
	/// </summary>
	public int tutoLevels = 1;

	void Awake() {
		Instance = this;
		if (tutoHand != null) tutoHand.gameObject.SetActive(false);
	}

	public bool HasTuto() {
		return GameManager.Instance != null && GameManager.Instance.currentLevelIdx < tutoLevels;
	}

	/// <summary>
	/// Shows the hand and drags it from one slot to the other until it is hidden; a tap has both
	/// ends on one slot.
	/// </summary>
	public void StartMatchHandAnim(int fromX, int fromY, int toX, int toY) {
		StopAllCoroutines();
		Slot from = FieldAssistant.main.GetSlot(fromX, fromY);
		Slot to = FieldAssistant.main.GetSlot(toX, toY);
		if (tutoHand == null || from == null || to == null) return;
		tutoHand.gameObject.SetActive(true);
		StartCoroutine(HandAnim(from.transform.position, to.transform.position));
	}

	IEnumerator HandAnim(Vector3 from, Vector3 to) {
		while (tutoHand.gameObject.activeSelf) {
			for (float t = 0; t < 1f; t += Time.deltaTime) {
				tutoHand.position = Vector3.Lerp(from, to, t);
				yield return 0;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
