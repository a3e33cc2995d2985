using System.Collections.Generic;

/// <summary>
/// Picks the group the bot taps and the tutorial shows: the highest score, then the largest
/// group, the first on a tie. Invalid groups are never picked.
/// </summary>
public static class SameGameBot {

	public static SameGameSessionAssistant.SameGameMove Select(List<SameGameSessionAssistant.SameGameMove> moves) {
		SameGameSessionAssistant.SameGameMove best = null;
		foreach (SameGameSessionAssistant.SameGameMove m in moves) {
			if (m == null || !m.valid) continue;
			if (best == null || m.score > best.score || (m.score == best.score && m.flashed.Count > best.flashed.Count)) best = m;
		}
		return best;
	}
}
