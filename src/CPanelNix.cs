using System.Collections;
using UnityEngine;

/// <summary>
/// One panel of a UIServerNix page; shown and hidden through its GEAnim when it has one.
/// </summary>
public class CPanelNix : MonoBehaviour {
	private bool hiding;

	/// <summary>
	/// Shows the panel and plays it in, or plays it out and then switches it off.
	/// </summary>
	public void SetActive(bool active) {
		GEAnim anim = GetComponent<GEAnim>();
		if (active) {
			// A panel already shown stays as it is; one hidden or on its way out comes back in.
			if (gameObject.activeSelf && !hiding) return;
			StopAllCoroutines();
			hiding = false;
			gameObject.SetActive(true);
			restartAnim(true);
		} else if (gameObject.activeInHierarchy && anim && anim.enabled) {
			hiding = true;
			restartAnim(false);
			StartCoroutine(HideWhenDone(anim));
		} else {
			hiding = false;
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the panel's animation again from the start: in when moveIn, out otherwise.
	/// </summary>
	public void restartAnim(bool moveIn) {
		GEAnim anim = GetComponent<GEAnim>();
		if (!anim || !anim.enabled || !gameObject.activeInHierarchy) return;
		if (moveIn) {
			anim.Reset();
			anim.MoveIn(eGUIMove.SelfAndChildren);
		} else {
			anim.MoveOut(eGUIMove.SelfAndChildren);
		}
	}

	IEnumerator HideWhenDone(GEAnim anim) {
		yield return null;
		while (anim && anim.IsAnimating()) yield return null;
		hiding = false;
		gameObject.SetActive(false);
	}
}
