// Stand-in for the UI animation asset (GEAnim, eGUIMove): no motion is drawn; a move in or out counts as
// animating for a fixed stretch of game time, and a finished move out leaves the element out of view.
using UnityEngine;

public enum eGUIMove { Self, Children, SelfAndChildren }

public class GEAnim : MonoBehaviour
{
	/// <summary>Game seconds a move in or out lasts.</summary>
	public float duration = 0.3f;
	float until = -1f;
	bool moveOut;

	public bool IsAnimating() { return enabled && Time.time < until; }

	/// <summary>Whether a move out has ended: the element is out of view until a move in or Reset.</summary>
	public bool IsOut() { return moveOut && Time.time >= until; }

	public void Reset() { until = -1f; moveOut = false; }

	public void ResetAllChildren()
	{
		foreach (GEAnim a in GetComponentsInChildren<GEAnim>(true))
			if (a != this)
				a.Reset();
	}

	public void MoveIn(eGUIMove move) { Move(move, false); }

	public void MoveOut(eGUIMove move) { Move(move, true); }

	void Move(eGUIMove move, bool outward)
	{
		foreach (GEAnim a in GetComponentsInChildren<GEAnim>(true))
			if ((a == this) ? move != eGUIMove.Children : move != eGUIMove.Self) {
				a.until = Time.time + a.duration;
				a.moveOut = outward;
			}
	}
}
