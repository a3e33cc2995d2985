using System.Collections.Generic;

/// <summary>
/// Picks the slide move the bot plays and the tutorial shows: the highest score, the first on a tie.
/// </summary>
public static class SlideBot {

	public static SlideSessionAssistant.SlideMove Select(List<SlideSessionAssistant.SlideMove> moves) {
		SlideSessionAssistant.SlideMove best = null;
		foreach (SlideSessionAssistant.SlideMove m in moves)
			if (best == null || m.score > best.score) best = m;
		return best;
	}
}
