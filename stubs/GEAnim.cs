// Stand-in for the UI animation asset (GEAnim, eGUIMove): no motion is drawn; a move in or out counts as
// animating for a fixed stretch of game time.
using UnityEngine;

public enum eGUIMove { Self, Children, SelfAndChildren }

public class GEAnim : MonoBehaviour
{
	/// <summary>Game seconds a move in or out lasts.</summary>
	public float duration = 0.3f;
	float until = -1f;

	public bool IsAnimating() { return enabled && Time.time < until; }

	public void Reset() { until = -1f; }

	public void ResetAllChildren()
	{
		foreach (GEAnim a in GetComponentsInChildren<GEAnim>(true))
			if (a != this)
				a.Reset();
	}

	public void MoveIn(eGUIMove move) { Move(move); }

	public void MoveOut(eGUIMove move) { Move(move); }

	void Move(eGUIMove move)
	{
		foreach (GEAnim a in GetComponentsInChildren<GEAnim>(true))
			if ((a == this) ? move != eGUIMove.Children : move != eGUIMove.Self)
				a.until = Time.time + a.duration;
	}
}
