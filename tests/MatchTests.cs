/*
 * Plays the Match engine in process: each test opens a level through InGame.Level, feeds typed
 * commands through Do, then reads session, field and page state straight from the engine's
 * singletons. Swap turns a move into press, move and release commands, PlayToTheEnd repeats it
 * with the session's first found move, and Blow checks which chips a bomb kind removes against a
 * hit rule worked out beforehand. The map-to-win test stops the in-process host and reruns its
 * prefs file as a separate process to read the saved progress. The Engine collection keeps these
 * tests from overlapping with the other in-process tests on those singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static InGame;

/// <summary>
/// The Match engine's jobs through the host's scenes and typed commands, then the rules they rest on.
/// </summary>
[Collection("Engine")]
public class MatchTests
{
	/// <summary>
	/// One drag from cell (x, y) to (tx, ty); the 1.5-second wait lets play go on before the caller
	/// reads the board, moves and score.
	/// </summary>
	static void Swap(int x, int y, int tx, int ty)
	{
		Do("press " + x + " " + y, "move " + tx + " " + ty, "release", "wait 1.5");
	}

	/// <summary>
	/// Plays the first move found until the game page closes.
	/// </summary>
	static void PlayToTheEnd()
	{
		// Caps the loop at 80 turns, so a board that never yields a move or a level that never
		// closes its game page still ends; a turn without a found move only waits one second.
		for (int i = 0; i < 80 && Page == "GameUI"; i++) {
			SessionAssistant.Move m = S.FindMoves().FirstOrDefault();
			if (m == null) Do("wait 1");
			else Swap(m.fromX, m.fromY, m.toX, m.toY);
		}
		// Gives the end-of-level pages five seconds to show before the caller checks which page is
		// open.
		Do("wait 5");
	}

	[Fact]
	public void PlayLevelOneFromTheMapToAWinThatTheNextStartShows()
	{
		// The prefs path is kept so the separate run at the end of the test reads the progress
		// saved here.
		string prefs = Host.NewPrefs();
		GameHost.Start(GameHost.Options.Parse(new[] { "--prefs", prefs }));
		// Do returns what the commands print, so an empty string means none of these steps printed
		// anything.
		Assert.Equal("", Do("wait 4", "click ButtonHomePlay", "wait 3", "click Map00LevelIdx0000", "wait 3"));
		Assert.Equal("Main2", Application.loadedLevelName);
		Assert.Equal("Goal", Page);
		Assert.Contains("Goal/LimitationMoves/Text: x 15 moves", GameHost.ScreenText());
		Do("click ButtonPlay", "wait 1");
		// Level 1 accepts only its tutorial move at first, so that move is played before any found
		// move.
		SessionAssistant.Move t = S.tutorialMove;
		string board = GameHost.ScreenText();
		Swap(t.fromX, t.fromY, t.toX, t.toY);
		Assert.NotEqual(board, GameHost.ScreenText());
		// One move used of the 15 leaves 14, and a score of at least 30 shows the swap cleared
		// something.
		Assert.Equal(14, S.movesCount);
		Assert.True(S.score >= 30);
		PlayToTheEnd();
		Assert.Equal("AskForRate", Page);
		Assert.Equal("YouWin", UIServerNix.main.goBackToPage);
		// Stars from the final score: 2500 or more gives 3, 1500 to 2499 gives 2, anything lower
		// 1; a final 1800 expects 2 Star images on the win popup.
		int stars = S.score >= 2500 ? 3 : S.score >= 1500 ? 2 : 1;
		Assert.Equal(stars, Object.FindObjectsOfType<WinPopup>()[0].GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("Star")));
		// The in-process host is stopped before another process opens the same prefs, whose map
		// must show level 1 with those stars and level 2 numbered and without its lock.
		GameHost.Stop();
		string o = Host.Run("--prefs " + prefs, "wait 4", "click ButtonHomePlay", "wait 3", "screen");
		Assert.Contains("Map00LevelIdx0000/Star" + stars, o);
		Assert.Contains("Map00LevelIdx0001/Number: 2", o);
		Assert.DoesNotContain("Map00LevelIdx0001/Lock", o);
	}

	[Fact]
	public void LoseALevelWhenTheTimeEndsAndLoseALife()
	{
		// Level 3 is timed at 1:30 (see the limits below), so 92 seconds after Play the time is
		// up.
		Level(3);
		Do("click ButtonPlay", "wait 92");
		Assert.Equal("GameOver", Page);
		// The life is not taken on the GameOver page: it stays at 5 until that page is closed and
		// YouLose shows, leaving 4.
		Assert.Equal(5, BonusManager.livesLeft);
		Do("click ButtonClose", "wait 1");
		Assert.Equal("YouLose", Page);
		Assert.Equal(4, BonusManager.livesLeft);
		LoseLivesManager l = Object.FindObjectOfType<LoseLivesManager>();
		// With 4 lives left, the fourth heart stays plain while the fifth, the one just lost, runs
		// its animation.
		Assert.True(l.lifes[3].Heart.enabled && !l.lifes[3].geAnim.enabled && l.lifes[4].geAnim.enabled);
	}

	[Fact]
	public void EachGoalAndLimitShowsOnTheGoalPageAndTheCounters()
	{
		// Three parallel arrays with one entry per level, 1 to 8: the goal text, the limit text
		// and the start of the top bar's target counter.
		string[] goals = { "TargetScore/Text: Minimum score: 300", "TargetJelly/Text: x 8", "TargetBlocks/Text: x 4", "TargetColors/Text",
			"TargetSugar/Text: x 3", "TargetStone/Text: x 4", "TargetBranch/Text: x 4", "TargetScore/Text: Minimum score: 1000" };
		string[] limits = { "Moves/Text: x 15 moves", "Moves/Text: x 20 moves", "Time/Text: 1:30", "Moves/Text: x 20 moves",
			"Moves/Text: x 25 moves", "Moves/Text: x 20 moves", "Moves/Text: x 20 moves", "Time/Text: 1:00" };
		string[] counters = { "0/300", "8", "4", "15 15", "3", "4", "4", "0/1000" };
		// Every level is opened fresh; none may count its target reached before play, and no crash
		// report may appear over all eight.
		for (int i = 0; i < 8; i++) {
			Level(i + 1);
			string s = GameHost.ScreenText();
			Assert.Contains("Goal/" + goals[i], s);
			Assert.Contains("Goal/Limitation" + limits[i], s);
			Assert.Contains("TopBar/Target: " + counters[i], s);
			Assert.False(S.reachedTheTarget);
		}
		Assert.Empty(CrashReport.reports);
	}

	/// <summary>
	/// Level 4's bomb of that kind goes off: the chips it hits (bomb, chip) die, the others mostly stay.
	/// </summary>
	static void Blow<T>(System.Func<Chip, Chip, bool> hit) where T : Component
	{
		// Level 4 must hold a bomb of kind T; the expected fate of every other chip is computed
		// before the bomb goes off, while all chips can still be read.
		Level(4);
		Chip bomb = Object.FindObjectOfType<T>().GetComponent<Chip>();
		Chip[] all = Object.FindObjectsOfType<Chip>().Where(c => c != bomb).ToArray();
		bool[] dies = all.Select(c => hit(bomb, c)).ToArray();
		bomb.DestroyChip();
		Do("wait 0.1");
		// A tenth of a second in, a Lightning effect exists only for the colour bomb.
		Assert.Equal(typeof(T) == typeof(ColorBomb), Object.FindObjectOfType<Lightning>() != null);
		Do("wait 0.5");
		// A destroyed Unity object tests false, so every chip in the hit must be gone and at least
		// one chip outside it must still exist.
		Assert.All(all.Where((c, i) => dies[i]), c => Assert.False(c));
		Assert.Contains(all.Where((c, i) => !dies[i]), c => c);
	}

	/// <summary>
	/// Column and row distances between two chips' slots, used by the hit rules below.
	/// </summary>
	static int Dx(Chip a, Chip b) { return Mathf.Abs(a.parentSlot.slot.x - b.parentSlot.slot.x); }
	static int Dy(Chip a, Chip b) { return Mathf.Abs(a.parentSlot.slot.y - b.parentSlot.slot.y); }

	[Fact]
	public void BombsClearTheirCellsAndSugarAndTeleportsMove()
	{
		// Simple bomb: the 3×3 square around it, so a chip at (3, 3) beside a bomb at (2, 2) has
		// Dx 1 and Dy 1 and dies; cross bomb: its whole row and column; colour bomb: every chip of
		// its colour.
		Blow<SimpleBomb>((b, c) => Dx(b, c) <= 1 && Dy(b, c) <= 1);
		Blow<CrossBomb>((b, c) => Dx(b, c) == 0 || Dy(b, c) == 0);
		Blow<ColorBomb>((b, c) => c.id == b.id);
		Level(4);
		Do("click ButtonPlay", "wait 1", "press 3 2", "move 2 2", "release", "wait 0.3");
		// The colour bomb swapped into a line of its colour (2) scores once: the line's three chips and the seven other 2s.
		Assert.Equal(100, S.score);
		// Level 5 needs 3 sugars; clearing the cell under the sugar at (1, 1) collects it within
		// two seconds, leaving 2, and clearing (2, 2) brings the chip from (2, 4) below row 3.
		Level(5);
		Chip sugar = At(1, 1), high = At(2, 4);
		At(1, 0).DestroyChip();
		At(2, 2).DestroyChip();
		Do("wait 2");
		Assert.False(sugar);
		Assert.Equal(2, S.targetSugarDropsCount);
		Assert.True(high.parentSlot.slot.y < 3);
	}

	[Fact]
	public void BlocksJellyWeedBranchAndStonesTakeTheirHits()
	{
		Level(3);
		FieldAssistant.main.BlockCrush(4, 3, false);
		// Straight after the first hit the count still reads 4; after EventCounter and two more
		// hits it reads 3, while the block at (2, 2) survives its single hit.
		Assert.Equal(4, S.blocksLeft);
		S.EventCounter();
		FieldAssistant.main.BlockCrush(4, 3, false);
		FieldAssistant.main.BlockCrush(2, 2, false);
		Assert.Equal(3, S.blocksLeft);
		Assert.NotNull(FieldAssistant.main.GetSlot(2, 2).GetBlock());
		// The hole at (0, 0) gets a new chip while the chip above it at (0, 1) stays where it was.
		Chip walled = At(0, 1);
		At(0, 0).DestroyChip();
		Do("wait 2");
		Assert.Equal(walled, At(0, 1));
		Assert.True(At(0, 0));

		Level(2);
		FieldAssistant.main.JellyCrush(2, 3);
		S.EventCounter();
		FieldAssistant.main.JellyCrush(2, 3);
		// Level 2 starts with 8 jellies; two crushes of (2, 3), with EventCounter between, leave
		// 7.
		Assert.Equal(7, S.jelliesLeft);

		Level(7);
		FieldAssistant.main.BlockCrush(1, 4, false);
		// Level 7 starts with 4 branches, so one hit at (1, 4) leaves 3.
		Assert.Equal(3, S.branchesLeft);
		S.EventCounter();
		// Raising swapEvent by hand counts as a made move; a second later there are 3 Weed
		// objects.
		S.swapEvent++;
		Do("wait 1");
		Assert.Equal(3, Object.FindObjectsOfType<Weed>().Length);

		Level(6);
		// A stone hit with true shows a ParticleEffect within 0.3 seconds and counts as broken
		// after one second.
		FieldAssistant.main.BlockCrush(0, 3, true);
		Do("wait 0.3");
		Assert.NotNull(Object.FindObjectOfType<ParticleEffect>());
		Do("wait 0.7");
		Assert.Equal(1, S.stoneBroken);
	}

	[Fact]
	public void AnIdleMoveFlashesAndABoardWithoutMovesShuffles()
	{
		Level(8);
		Do("click ButtonPlay", "wait 1");
		Vector3[] scales = Object.FindObjectsOfType<Chip>().Select(c => c.transform.localScale).ToArray();
		Do("wait 4.5");
		// After 4.5 idle seconds some chip's scale differs from before, from the flashing hint
		// move.
		Assert.NotEqual(scales, Object.FindObjectsOfType<Chip>().Select(c => c.transform.localScale).ToArray());
		// Colour (x + 2y) mod 4 gives side neighbours colours 1 apart and vertical ones 2 apart,
		// so no two neighbours match: (0, 0) is 0, (1, 0) is 1, (0, 1) is 2.
		NoLines();
		Do("wait 0.6");
		Assert.True(GameObject.Find("Canvas/Shuffle").activeSelf);
		Do("wait 2");
		Assert.Equal(1, S.shuffleCount);
		Assert.NotEmpty(S.FindMoves());
		// After one shuffle the board has moves again but no line ready to clear.
		Assert.Empty(S.FindSolutions());
	}

	[Fact]
	public void FirstLevelTutorialAllowsOnlyItsMove()
	{
		Level(1);
		Do("click ButtonPlay", "wait 1");
		SessionAssistant.Move t = S.tutorialMove;
		Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { t.fromX, t.fromY, t.toX, t.toY });
		Assert.Contains("TutoHand [Hand]", GameHost.ScreenText());
		// The tutorial's cells stay white while other chips, such as (5, 5), are tinted until the
		// tutorial move is made.
		Assert.Equal(Color.white, At(1, 1).GetComponent<SpriteRenderer>().color);
		Assert.NotEqual(Color.white, At(5, 5).GetComponent<SpriteRenderer>().color);
		// A swap other than the tutorial's is refused and costs no move.
		Swap(4, 2, 5, 2);
		Assert.Equal(15, S.movesCount);
		Swap(1, 1, 1, 2);
		Assert.Equal(14, S.movesCount);
		Assert.Null(S.tutorialMove);
		Assert.DoesNotContain("TutoHand", GameHost.ScreenText());
		Assert.Equal(Color.white, At(5, 5).GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void RestartAndReplayReloadWhileLivesRemain()
	{
		Level(3);
		Do("click ButtonPlay", "wait 1");
		// Leaving 0.1 seconds on level 3's clock ends it within the next second.
		S.timeLeft = 0.1f;
		Do("wait 1", "click ButtonClose", "wait 3", "click ButtonReplay", "wait 3");
		Assert.Equal("Goal", Page);
		// Closing GameOver costs one life (5 to 4), and restarting from the pause page costs
		// another (4 to 3).
		Assert.Equal(4, BonusManager.livesLeft);
		Assert.Equal(2, GameManager.Instance.currentLevelIdx);
		Do("click ButtonPlay", "wait 1", "click ButtonPause", "wait 3.5", "click ButtonRestart", "wait 3");
		Assert.Equal("Goal", Page);
		Assert.Equal(3, BonusManager.livesLeft);
		// With no lives, restart only shows a message; Escape then leads to the shop.
		BonusManager.setItemValueByForce("lives", 0);
		Do("click ButtonPlay", "wait 1", "click ButtonPause", "wait 3.5", "click ButtonRestart", "wait 1");
		Assert.Equal("DialogMessage", Page);
		Assert.Contains("No lives left.", GameHost.ScreenText());
		Do("wait 1", "key Escape", "wait 0.1");
		Assert.Equal("Shop", Page);
		Do("wait 3.5", "call ButtonReplay ReplayButtonInYouLose OnClickMe", "wait 1");
		Assert.Equal("BuyLives", Page);
		// Level uses a fresh prefs file, so lives are back at 5 and leaving through the map button
		// costs one.
		Level(3);
		Do("click ButtonPlay", "wait 1", "click ButtonPause", "wait 1", "click ButtonMap", "wait 3");
		Assert.Equal("LevelSelector", Application.loadedLevelName);
		Assert.Equal(4, BonusManager.livesLeft);
	}

	[Fact]
	public void LinesClearIntoBombsAndANoLineSwapGoesBack()
	{
		Level(8);
		Do("click ButtonPlay", "wait 1");
		// x0 is the first column in 0 to 5 whose chip at row 0 has no found move along that row,
		// so swapping it with its right neighbour makes no line and both chips return.
		int x0 = Enumerable.Range(0, 6).First(x => !S.FindMoves().Any(m => m.fromX == x && m.fromY == 0 && m.toY == 0));
		Chip[] pair = { At(x0, 0), At(x0 + 1, 0) };
		Swap(x0, 0, x0 + 1, 0);
		Assert.Equal(pair, new[] { At(x0, 0), At(x0 + 1, 0) });
		Assert.Equal(0, S.swapEvent);
		Level(1);
		Assert.Empty(S.FindSolutions());
		// Row 0 gets four of colour 0, row 2 four of colour 1, and three more cells colour 3.
		foreach (int x in new[] { 0, 1, 2, 3 }) At(x, 0).id = 0;
		foreach (int x in new[] { 1, 2, 3, 4 }) At(x, 2).id = 1;
		At(4, 5).id = At(5, 5).id = At(5, 3).id = 3;
		int score = S.score;
		EngineHost.Step();
		// One engine step clears all the lines at 10 points a chip: 14 chips make 140, and bombs
		// appear at (2, 0), (2, 2) and (5, 5).
		Assert.Equal(score + 14 * 10, S.score);
		Assert.Equal(new[] { "CrossBomb", "ColorBomb", "SimpleBomb" }, new[] { At(2, 0).chipType, At(2, 2).chipType, At(5, 5).chipType });
		Do("wait 3");
		// Three seconds later every cell holds a chip at rest in its slot.
		for (int x = 0; x < 6; x++)
			for (int y = 0; y < 6; y++) Assert.True(At(x, y) && At(x, y).transform.localPosition == Vector3.zero);
		Assert.Empty(S.FindSolutions());
	}

	[Fact]
	public void TheLevelEndsAtItsLimitOrAtAReachedGoal()
	{
		Level(2);
		Do("click ButtonPlay", "wait 1");
		// With no jellies left level 2 is won; its 20 unused moves are recorded in
		// MoveLeftBeforeParty and the move count ends at 0.
		S.jelliesLeft = 0;
		Do("wait 25");
		Assert.Equal("YouWin", UIServerNix.main.goBackToPage);
		Assert.Equal(20, S.MoveLeftBeforeParty);
		Assert.Equal(0, S.movesCount);

		Level(1);
		Do("click ButtonPlay", "wait 1");
		// Reaching 2500 on level 1 does not end it while moves remain; only at zero moves does the
		// win come, with 3 stars.
		S.score = 2500;
		Do("wait 2");
		Assert.Equal("GameUI", Page);
		S.movesCount = 0;
		Do("wait 3");
		Assert.Equal("YouWin", UIServerNix.main.goBackToPage);
		Assert.Equal(3, GlobalManager.Instance.tmpLastYouWinStars);
	}

	[Fact]
	public void StarsFollowTheThresholdsAndTheBestResultIsSaved()
	{
		Level(1);
		// Scores just under and at each threshold; the later 300 must not lower the saved best of
		// 2500 with 3 stars, and level 2 is unlocked.
		int[] scores = { 1499, 1500, 2500, 300 }, stars = { 1, 2, 3, 1 };
		for (int i = 0; i < 4; i++) {
			S.score = scores[i];
			GameManager.Instance.showWinPopup();
			Assert.Equal(stars[i], GlobalManager.Instance.tmpLastYouWinStars);
		}
		Assert.StartsWith("2500;3;1\n-1;-1;1\n-1;-1;0", PlayerPrefs.GetString("levels"));
	}
}
