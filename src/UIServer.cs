using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the engine's UI server; GamePauseObject tells it whether the game view is covered. It
/// shows the session's limit, score and goal counter in the top bar.
/// </summary>
public class UIServer : MonoBehaviour {

	public static UIServer main;

	public Text limitText;
	public Text scoreText;
	public Text targetText;

	protected virtual void Awake() {
		main = this;
	}

	/// <summary>
	/// While paused the chips can't be moved.
	/// </summary>
	public void SetPause(bool pause) {
		if (GameManager.Instance != null) GameManager.Instance.canMoveChip = !pause;
	}

	void Update() {
		SessionAssistant s = SessionAssistant.main;
		LevelProfile lp = LevelProfile.main;
		if (s == null || lp == null || FieldAssistant.main.field == null) return;
		if (limitText) limitText.text = lp.limitation == Limitation.Moves ? s.movesCount.ToString() : Common.FormatSeconds(s.timeLeft, false);
		if (scoreText) scoreText.text = s.score.ToString();
		if (targetText) targetText.text = TargetLeft(s, lp);
	}

	/// <summary>
	/// What the goal still asks for: the score against the first star, or the pieces left.
	/// </summary>
	static string TargetLeft(SessionAssistant s, LevelProfile lp) {
		switch (lp.target) {
		case FieldTarget.Jelly: return s.jelliesLeft.ToString();
		case FieldTarget.Block: return s.blocksLeft.ToString();
		case FieldTarget.SugarDrop: return Mathf.Max(0, s.targetSugarDropsCount).ToString();
		case FieldTarget.Stone: return Mathf.Max(0, lp.stonesAtStartCount - s.stoneBroken).ToString();
		case FieldTarget.Branch: return s.branchesLeft.ToString();
		case FieldTarget.Color:
			string c = "";
			for (int i = 0; i < s.countOfEachTargetCount.Length; i++)
				if (lp.countOfEachTargetCount[i] > 0) c += (c.Length > 0 ? " " : "") + Mathf.Max(0, s.countOfEachTargetCount[i]);
			return c;
		default: return s.score + "/" + lp.firstStarScore;
		}
	}
}
