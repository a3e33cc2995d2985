/*
 * Checks the Slide, Same and Link engines, their bots and BotAnalyzer, as tests of the xUnit
 * "Engine" collection, which do not run in parallel with each other. PlayLevel opens a level on
 * Main2 and closes its Goal page, Quiet gives the board time to settle, and Drag sends a press and
 * then moves cell by cell. The first tests play through typed commands and read the outcome from
 * moves, score and chips; the later ones call the engine methods directly (NewLine, SameGameMove,
 * PlayLink, the bots' Select) on the loaded board. BotAnalyzer reads CSV files written to a fresh
 * temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static InGame;

/// <summary>
/// The Slide, Same and Link engines, the bot and BotAnalyzer through the host's "Main2" scene and typed
/// commands, then the rules they rest on.
/// </summary>
[Collection("Engine")]
public class EnginesTests
{
	/// <summary>
	/// Starts the host with that engine on "Main2", opens the level (1-based) and closes its Goal page.
	/// </summary>
	static void PlayLevel(string type, int level = 1)
	{
		Level(level, type);
		Do("click ButtonPlay", "wait 2");
		Quiet();
	}

	static void Quiet()
	{
		// Waits in 0.1 s steps until CanIWait reports true, giving up after 100 steps (about 10
		// s).
		for (int i = 0; i < 100 && !S.CanIWait(); i++) Do("wait 0.1");
	}

	/// <summary>
	/// Presses (x, y) and drags cell by cell to (tx, ty), as a finger lingering on each cell.
	/// </summary>
	static void Drag(int x, int y, int tx, int ty, bool release = true)
	{
		// Math.Sign steps both axes at once, so a diagonal target is reached diagonally; Drag(4,
		// 3, 4, 1) moves to (4, 2) and then (4, 1), sending each move twice and holding it 0.4 s.
		Do("press " + x + " " + y);
		while (x != tx || y != ty) {
			x += Math.Sign(tx - x);
			y += Math.Sign(ty - y);
			Do("move " + x + " " + y, "move " + x + " " + y, "wait 0.4");
		}
		if (release) Do("release", "wait 0.2");
	}

	[Fact]
	public void SlideMovesTheLineSpendingAMoveOnAMatchElseSlidesBack()
	{
		PlayLevel("Slide");
		SlideSessionAssistant s = SlideSessionAssistant.mainSlide;
		Assert.Equal(new[] { 4, 3, 4, 1 }, new[] { s.tutorialSlideMove.x, s.tutorialSlideMove.y, s.tutorialSlideMoveTx, s.tutorialSlideMoveTy });
		// A row move keeps every chip on its row, even after a column shift that scored nothing.
		var moves = (IEnumerable<SlideSessionAssistant.SlideMove>)typeof(SlideSessionAssistant).GetMethod("FindMovesSlide", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(s, new object[] { true });
		Assert.All(moves.Where(m => m.newLine != null).ToList(), m => Assert.All(UnityEngine.Object.FindObjectsOfType<Chip>(), c => Assert.Equal(c.parentSlot.slot.y, m.newY(c))));
		Chip c = At(4, 3);
		// The tutorial move scores, spends one move and destroys the dragged chip.
		Drag(4, 3, 4, 1);
		Assert.Equal(14, S.movesCount);
		Assert.True(S.score > 0);
		Assert.True(!c || c.destroing);
		Do("wait 2");
		Quiet();
		ControlAssistant.main.StopMatchTutorial();
		NoLines();
		Chip a = At(0, 0), b = At(1, 0), f = At(5, 0);
		// Held without a release, row 0 shifted by one wraps: the chip from (5, 0) enters at (0,
		// 0) and a and b move right; releasing with no match slides them back and costs no move.
		Drag(0, 0, 1, 0, false);
		Assert.Equal(new[] { f, a, b }, new[] { At(0, 0), At(1, 0), At(2, 0) });
		Do("release", "wait 0.5");
		Assert.Equal(new[] { a, b, f }, new[] { At(0, 0), At(1, 0), At(5, 0) });
		Assert.Equal(14, S.movesCount);
		// One colour everywhere: every shift ties, and the tutorial still gets its move.
		foreach (Chip ch in UnityEngine.Object.FindObjectsOfType<Chip>()) ch.id = 0;
		Assert.NotNull(s.GetTutorialMoveSlide());
	}

	[Fact]
	public void SameClearsTheTappedGroupAndIgnoresALoneChip()
	{
		PlayLevel("Same");
		Chip[] pair = { At(2, 2), At(3, 2) };
		// Tapping the green pair scores 40 and spends one move.
		Do("tap 3 2", "wait 0.5");
		Assert.Equal(14, S.movesCount);
		Assert.Equal(40, S.score);
		Assert.All(pair, c => Assert.True(!c || c.destroing));
		Do("wait 1");
		Quiet();
		// The first slot whose move is invalid holds a lone chip; tapping it changes neither the
		// chip nor the move count.
		Slot lone = UnityEngine.Object.FindObjectsOfType<Slot>().First(sl => !new SameGameSessionAssistant.SameGameMove(sl.x, sl.y).valid);
		Chip l = lone.GetChip();
		Do("tap " + lone.x + " " + lone.y, "wait 0.5");
		Assert.Equal(14, S.movesCount);
		Assert.Equal(l, lone.GetChip());
		PlayLevel("Same", 2);
		Chip p = At(0, 0), q = At(3, 3);
		// On level 2 the Switch booster swaps the chips at (0, 0) and (3, 3) and returns to the
		// GameUI page.
		Do("click ButtonSwitch", "wait 1", "tap 0 0", "tap 3 3", "wait 2");
		Assert.Equal(new[] { q, p }, new[] { At(0, 0), At(3, 3) });
		Assert.Equal("GameUI", Page);
	}

	[Fact]
	public void LinkDestroysADrawnChainOfThreeAndLetsAShorterOneGo()
	{
		PlayLevel("Link");
		int[][] path = { new[] { 4, 1 }, new[] { 3, 0 }, new[] { 2, 1 }, new[] { 1, 2 }, new[] { 0, 3 } };
		Chip[] chain = path.Select(p => At(p[0], p[1])).ToArray();
		// A chain of only two chips is let go: no move is spent (15 stays), and nothing stays
		// selected or is destroyed.
		Do("press 4 1", "move 3 0", "release", "wait 0.5");
		Assert.Equal(15, S.movesCount);
		Assert.All(chain, c => Assert.False(c.isSelected() || c.destroing));
		Do("press 4 1");
		foreach (int[] p in path.Skip(1)) Do("move " + p[0] + " " + p[1]);
		Assert.All(chain, c => Assert.True(c.isSelected()));
		// The five-chip path spends one move and scores 240.
		Do("release", "wait 0.1");
		Assert.Equal(14, S.movesCount);
		Assert.Equal(240, S.score);
		Assert.All(chain, c => Assert.True(!c || c.destroing));
	}

	[Fact]
	public void TheBotPlaysEachEngineToTheEndOfTheLevel()
	{
		foreach (string type in new[] { "Match", "Slide", "Same", "Link" }) {
			PlayLevel(type);
			// The bot is switched on after the level settles; up to 60 waits of 2 s, and a win
			// ends on AskForRate with YouWin to come back to.
			Do("wait 6", "set BadAssBot BadAssBot isBotActive True");
			for (int i = 0; i < 60 && Page == "GameUI"; i++) Do("wait 2");
			Assert.True(Page == "AskForRate" && UIServerNix.main.goBackToPage == "YouWin", type + " ended on " + Page);
			Assert.True(S.score >= LevelProfile.main.firstStarScore);
		}
	}

	[Fact]
	public void BotAnalyzerSumsUpRecordedRuns()
	{
		string dir = Path.Combine(Path.GetTempPath(), "bot-" + Guid.NewGuid().ToString("N")) + "/";
		Directory.CreateDirectory(dir);
		File.WriteAllText(dir + "runs.csv", "EndStatus,Moves,Shuffles,ScoreBeforPartyTime,FinalScore,PartyScore\n" +
			"Won,10,0,1234,3000,500\nWon,12,1,2000,4000,600\nWon,12,0,3000,5000,700\nLost,20,0,800,800,0\n");
		BotAnalyzer a = new BotAnalyzer(0.35f);
		a.loadCSV(dir, "runs");
		Assert.Equal(new[] { 3, 1, 4 }, new[] { a.WonCount, a.LostCount, a.totalCount() });
		Assert.Equal(75f, a.WonPercent);
		Assert.Equal(new[] { 10, 12 }, new[] { a.minMovesCount, a.maxMovesCount });
		Assert.Equal(34f / 3f, a.avgMovesCount, 3);
		Assert.Equal(new[] { 610, 2000, 4000 }, new[] { a.firstScorePredict, a.secondScorePredict, a.thirdScorePredict });
		Assert.Equal(new[] { 5000, 4000, 3000 }, a.WonFinalScore.ToArray());
		// 10 moves hold a quarter of the runs; the largest count, 12, reaches the wanted 35 %.
		Assert.Equal(12, a.idealMoveCount);
		// A second file replaces the first one's figures.
		File.WriteAllText(dir + "more.csv", "EndStatus,Moves,Shuffles,ScoreBeforPartyTime,FinalScore,PartyScore\nWon,8,0,1000,2000,100\nLost,9,0,0,0,0\n");
		a.loadCSV(dir, "more");
		Assert.Equal(new[] { 1, 1, 2, 8, 8, 8 }, new[] { a.WonCount, a.LostCount, a.totalCount(), a.minMovesCount, a.maxMovesCount, a.idealMoveCount });
		Assert.Equal(50f, a.WonPercent);
		Assert.Equal(new[] { 2000 }, a.WonFinalScore.ToArray());
	}

	[Fact]
	public void LinesWrapPastTheBlockedSlotsAndShiftBack()
	{
		PlayLevel("Slide", 3);
		SlideControlAssistant c = SlideControlAssistant.mainSlide;
		// Level 3 has blocked slots at x 1 and 4 in row 0; a shift of 1 skips them and wraps, so
		// row[5] goes to slot 0, row[0] to 2, row[2] to 3 and row[3] to 5.
		Chip[] row = c.NewLine(0, 0);
		Assert.Null(row[1]);
		Assert.Null(row[4]);
		Chip[] moved = c.NewLine(0, 1);
		Assert.Equal(new[] { row[5], null, row[0], row[2], null, row[3] }, moved);
		// A shift of -1 wraps the column's first chip to its end.
		Chip[] col = c.NewCol(0, -1);
		Assert.Equal(At(0, 0), col[5]);
		// MoveLine applies the shift to the board, and -2 after 2 brings back the starting row.
		c.MoveLine(0, 2);
		Assert.Equal(row[5], At(2, 0));
		c.MoveLine(0, -2);
		Assert.Equal(row, c.NewLine(0, 0));
	}

	[Fact]
	public void SameGroupsFillOrthogonallyScoreTheirSquareAndGiveAPowerupPerFive()
	{
		PlayLevel("Same");
		SameGameSessionAssistant s = SameGameSessionAssistant.mainSame;
		// (2, 2) and (3, 2) are green; (1, 1) is green too but only touches (2, 2) by a corner.
		SameGameSessionAssistant.SameGameMove m = new SameGameSessionAssistant.SameGameMove(2, 2);
		Assert.Equal(new[] { At(2, 2), At(3, 2) }.ToHashSet(), m.flashed);
		Assert.False(new SameGameSessionAssistant.SameGameMove(1, 1).valid);
		NoLines();
		Assert.False(s.canMove);
		// After NoLines no move exists; giving (5, 0) the colour of (5, 1) makes a pair.
		At(5, 0).id = At(5, 1).id;
		Assert.True(s.canMove);
		// A group of five scores its square times ten, 5² × 10 = 250, and leaves exactly one bomb.
		for (int x = 0; x < 5; x++) At(x, 5).id = 5;
		int score = S.score;
		new SameGameSessionAssistant.SameGameMove(0, 5).apply();
		Assert.Equal(score + 250, S.score);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Chip>(), c => c.chipType.EndsWith("Bomb"));
	}

	[Fact]
	public void LinkChainsFollowTouchingChipsOfOneColourAndScoreAlongThePath()
	{
		PlayLevel("Link");
		List<Chip> sel = PRIBETEC.VALUESMANAGER.Instance.SelectedChips;
		// The moves to (3, 1) and (4, 0) are not added to the selection, and going back to (4, 1)
		// shrinks it to that one chip.
		Do("press 4 1", "move 3 0", "move 3 1", "move 4 0");
		Assert.Equal(new[] { At(4, 1), At(3, 0) }, sel);
		Do("move 4 1");
		Assert.Equal(new[] { At(4, 1) }, sel);
		Do("release", "wait 0.5");
		Assert.Equal(5, S.BestLink().Count);

		List<LinkChip> row = Enumerable.Range(0, 6).Select(x => (LinkChip)At(x, 0)).ToList();
		ControlAssistant.main.PlayLink(row);
		Assert.Equal(14, S.movesCount);
		// Along the six-chip row the first three chips score 40 each and the last three 60, 300 in
		// all, and a SimpleBomb of the last chip's colour is left at (5, 0).
		Assert.Equal(40 * 3 + 60 * 3, S.score);
		Assert.Equal("SimpleBomb", At(5, 0).chipType);
		Assert.Equal(row[5].id, At(5, 0).id);
		Do("wait 2");
		Quiet();

		Chip bomb = FieldAssistant.main.AddPowerup(2, 3, Powerup.CrossBomb);
		bool h = bomb.name.StartsWith("Horizontal");
		// The CrossBomb's name tells whether it is horizontal; the chain ends at (3, 4), so the
		// bomb clears row 4 or column 3 outside the chain.
		List<LinkChip> chain = new List<LinkChip> { (LinkChip)At(1, 2), (LinkChip)bomb, (LinkChip)At(3, 4) };
		Chip[] line = Enumerable.Range(0, 6).Select(i => h ? At(i, 4) : At(3, i)).Where(c => !chain.Contains(c)).ToArray();
		ControlAssistant.main.PlayLink(chain);
		Do("wait 1");
		Assert.All(line, c => Assert.True(!c || c.destroing));
	}

	[Fact]
	public void TheBotsPickTheBestMove()
	{
		SlideSessionAssistant.SlideMove[] slides = new float[] { 3, 5, 5 }.Select(s => new SlideSessionAssistant.SlideMove { score = s }).ToArray();
		// With scores 3, 5 and 5 the first of the two best moves is picked.
		Assert.Same(slides[1], SlideBot.Select(slides.ToList()));
		PlayLevel("Same");
		List<SameGameSessionAssistant.SameGameMove> moves = UnityEngine.Object.FindObjectsOfType<Slot>().Select(sl => new SameGameSessionAssistant.SameGameMove(sl.x, sl.y)).ToList();
		int most = moves.Max(m => m.flashed.Count);
		// SameGameBot picks a move with the largest group.
		Assert.Equal(most, SameGameBot.Select(moves).flashed.Count);
	}
}
