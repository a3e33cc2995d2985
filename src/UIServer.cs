using UnityEngine;

/// <summary>
/// Base of the engine's UI server; GamePauseObject tells it whether the game view is covered.
/// </summary>
public class UIServer : MonoBehaviour {

	public static UIServer main;

	protected virtual void Awake() {
		main = this;
	}

	/// <summary>
	/// While paused the chips can't be moved.
	/// </summary>
	public void SetPause(bool pause) {
		if (GameManager.Instance != null) GameManager.Instance.canMoveChip = !pause;
	}
}
