using UnityEngine;
using System.Collections;

/// <summary>
/// The first level's tutorial: tells whether the level has one and moves the hand over the move to
/// play.
/// </summary>
public class TutorialManager : MonoBehaviour {

	public static TutorialManager Instance;

	public Transform tutoHand;

	void Awake() {
		Instance = this;
		tutoHand.gameObject.SetActive(false);
	}

	/// <summary>
	/// The first level has the tutorial.
	/// </summary>
	public bool HasTuto() {
		return GameManager.Instance != null && GameManager.Instance.currentLevelIdx == 0;
	}

	/// <summary>
	/// Shows the hand and drags it from one slot to the other until it is hidden; a tap has both
	/// ends on one slot.
	/// </summary>
	public void StartMatchHandAnim(int fromX, int fromY, int toX, int toY) {
		StopAllCoroutines();
		tutoHand.gameObject.SetActive(true);
		StartCoroutine(HandAnim(FieldAssistant.main.GetSlot(fromX, fromY).transform.position, FieldAssistant.main.GetSlot(toX, toY).transform.position));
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
