using System.Collections.Generic;

/// <summary>
/// Picks the group the bot taps and the tutorial shows: the largest group (each of its chips scores
/// the group's size, so it scores most; SameGameMove.score stays 0), the first on a tie.
/// </summary>
public static class SameGameBot {

	public static SameGameSessionAssistant.SameGameMove Select(List<SameGameSessionAssistant.SameGameMove> moves) {
		SameGameSessionAssistant.SameGameMove best = null;
		foreach (SameGameSessionAssistant.SameGameMove m in moves)
			if (best == null || m.flashed.Count > best.flashed.Count) best = m;
		return best;
	}
}
