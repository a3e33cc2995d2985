using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a level: its counters and limit, lines of three or more clearing, hints, shuffles and the
/// end (the win with its stars saved, or the lose popup).
/// </summary>
public class SessionAssistant : MonoBehaviour {

	public static SessionAssistant main;
	public static int scoreC = 10;

	public int movesCount, eventCount, swapEvent, gravity, animate, matching, score, shuffleCount;
	public int stoneBroken, targetSugarDropsCount, MoveLeftBeforeParty, jelliesLeft, blocksLeft, branchesLeft;
	public float timeLeft;
	public bool isBurningEndLevel, canPlayBounce, firstChipGeneration, reachedTheTarget, isPlaying;
	public int[] countOfEachTargetCount = new int[10];
	public int[] colorMask = {0, 1, 2, 3, 4, 5};
	/// <summary>The only swap the first-level tutorial allows, or null.</summary>
	public Move tutorialMove;

	FieldTarget target;
	Limitation limitation;
	int quietFrames;

	/// <summary>
	/// A row or column of three or more chips of one colour.
	/// </summary>
	public class Solution {
		public List<Chip> chips = new List<Chip>();
	}

	/// <summary>
	/// A swap of two neighbouring chips and the chips it would match.
	/// </summary>
	public class Move {
		public int fromX, fromY, toX, toY;
		public List<Chip> flashed = new List<Chip>();
		public int score;

		public void flash () {
			foreach (Chip c in flashed) c.Flashing(main.eventCount);
		}
	}

	protected virtual void Awake () {
		main = this;
	}

	/// <summary>
	/// Builds LevelProfile.main's board and starts playing it.
	/// </summary>
	public virtual void StartSession (FieldTarget sessionTarget, Limitation limitationType) {
		StopAllCoroutines();
		LevelProfile lp = LevelProfile.main;
		target = sessionTarget;
		limitation = limitationType;
		movesCount = lp.moveCount;
		timeLeft = lp.duraction;
		eventCount = swapEvent = gravity = animate = matching = score = shuffleCount = stoneBroken = MoveLeftBeforeParty = 0;
		isBurningEndLevel = reachedTheTarget = canPlayBounce = false;
		targetSugarDropsCount = lp.targetSugarDropsCount;
		countOfEachTargetCount = (int[]) lp.countOfEachTargetCount.Clone();
		tutorialMove = null;
		Weed.lastSwapWithCrush = 0;
		FieldAssistant.main.CreateField();
		isPlaying = true;
		StartCoroutine(FindingSolutionsRoutine());
		StartCoroutine(LevelRoutine());
		StartCoroutine(HintRoutine());
		StartCoroutine(ShuffleRoutine());
		if (TutorialManager.Instance.HasTuto()) GameManager.Instance.BottomBarButtonGrayNow();
		else GameManager.Instance.BottomBarButtonUNGrayNow();
	}

	void Update () {
		quietFrames = gravity == 0 && matching == 0 && animate == 0 ? quietFrames + 1 : 0;
	}

	public virtual bool CanIMatch () {
		return isPlaying && animate == 0 && gravity == 0 && matching == 0;
	}

	public bool CanIGravity () {
		return isPlaying && animate == 0 && matching == 0;
	}

	/// <summary>
	/// True once the board has been still for a few frames.
	/// </summary>
	public bool CanIWait () {
		return CanIMatch() && quietFrames > 3;
	}

	public void EventCounter () {
		eventCount++;
	}

	static bool InputAllowed () {
		return GameManager.Instance == null || GameManager.Instance.canMoveChip;
	}

	#region Matching
	protected virtual IEnumerator FindingSolutionsRoutine () {
		if (GameTypeManager.Instance.isLinkGame()) yield break;
		while (true) {
			yield return 0;
			if (!CanIMatch()) continue;
			List<Solution> solutions = FindSolutions();
			if (solutions.Count > 0) MatchSolutions(solutions);
		}
	}

	/// <summary>
	/// The colour that can match at (x, y), or -1 (no chip, no colour, dying, under a block).
	/// </summary>
	int MatchId (int x, int y) {
		Slot s = FieldAssistant.main.GetSlot(x, y);
		Chip c = s ? s.GetChip() : null;
		if (!c || c.id < 0 || c.destroing || (s.GetBlock() && !(s.GetBlock() is Branch))) return -1;
		return c.id;
	}

	public List<Solution> FindSolutions () {
		List<Solution> list = new List<Solution>();
		FieldAssistant fa = FieldAssistant.main;
		for (int pass = 0; pass < 2; pass++) {
			bool h = pass == 0;
			int outer = h ? fa.field.height : fa.field.width, inner = h ? fa.field.width : fa.field.height;
			for (int o = 0; o < outer; o++)
				for (int i = 0; i < inner; ) {
					int id = h ? MatchId(i, o) : MatchId(o, i);
					int j = i + 1;
					while (id >= 0 && j < inner && (h ? MatchId(j, o) : MatchId(o, j)) == id) j++;
					if (id >= 0 && j - i >= 3) {
						Solution s = new Solution();
						for (int k = i; k < j; k++) s.chips.Add((h ? fa.GetSlot(k, o) : fa.GetSlot(o, k)).GetChip());
						list.Add(s);
					}
					i = j;
				}
		}
		return list;
	}

	/// <summary>
	/// Clears the lines; a chip in two lines becomes a simple bomb, the middle of a line of four a
	/// cross bomb and of five a colour bomb.
	/// </summary>
	void MatchSolutions (List<Solution> solutions) {
		EventCounter();
		Dictionary<Chip, Powerup> bombs = new Dictionary<Chip, Powerup>();
		HashSet<Chip> all = new HashSet<Chip>();
		foreach (Solution s in solutions)
			foreach (Chip c in s.chips)
				if (!all.Add(c) && c.chipType == "SimpleChip") bombs[c] = Powerup.SimpleBomb;
		foreach (Solution s in solutions) {
			Chip c = s.chips[s.chips.Count / 2];
			if (s.chips.Count >= 4 && c.chipType == "SimpleChip" && !bombs.ContainsKey(c))
				bombs[c] = s.chips.Count >= 5 ? Powerup.ColorBomb : Powerup.CrossBomb;
		}
		foreach (Chip c in all) {
			Slot s = c.parentSlot.slot;
			c.SetScore(1);
			FieldAssistant.main.JellyCrush(s.x, s.y);
			if (bombs.ContainsKey(c) && !s.GetBlock()) {
				countOfEachTargetCount[c.id]--;
				FieldAssistant.main.AddPowerup(s.x, s.y, bombs[c]);
			} else c.DestroyChip();
			FieldAssistant.main.BlockCrush(s.x, s.y, true);
		}
	}

	/// <summary>
	/// Two neighbouring slots whose chips may trade places; a forced swap (the Switch booster) trades any two.
	/// </summary>
	public bool CanSwap (Slot a, Slot b) {
		if (!a || !b || !a.GetChip() || !b.GetChip() || a.GetBlock() || b.GetBlock()) return false;
		if (a.GetChip().destroing || b.GetChip().destroing || a.IsChipWithStone() || b.IsChipWithStone()) return false;
		if (AnimationAssistant.main.forceSwap) return true;
		if (a.y != b.y && (a.y < b.y ? b.wall : a.wall)) return false;
		return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) == 1;
	}

	/// <summary>
	/// Every swap of neighbours that makes a line, with the chips of its lines.
	/// </summary>
	public List<Move> FindMoves () {
		List<Move> moves = new List<Move>();
		FieldAssistant fa = FieldAssistant.main;
		int w = fa.field.width, h = fa.field.height;
		int[,] ids = new int[w, h];
		for (int x = 0; x < w; x++)
			for (int y = 0; y < h; y++) ids[x, y] = MatchId(x, y);
		for (int x = 0; x < w; x++)
			for (int y = 0; y < h; y++)
				foreach (Side side in new Side[] {Side.Right, Side.Top}) {
					Slot a = fa.GetSlot(x, y), b = fa.GetNearSlot(x, y, side);
					if (!CanSwap(a, b)) continue;
					Move m = new Move();
					m.fromX = x; m.fromY = y; m.toX = b.x; m.toY = b.y;
					int t = ids[x, y]; ids[x, y] = ids[b.x, b.y]; ids[b.x, b.y] = t;
					AddLines(m, ids, b.x, b.y);
					AddLines(m, ids, x, y);
					t = ids[x, y]; ids[x, y] = ids[b.x, b.y]; ids[b.x, b.y] = t;
					if (m.flashed.Count > 0) moves.Add(m);
				}
		return moves;
	}

	void AddLines (Move m, int[,] ids, int x, int y) {
		int id = ids[x, y];
		if (id < 0) return;
		for (int pass = 0; pass < 2; pass++) {
			int dx = pass == 0 ? 1 : 0, dy = 1 - dx;
			int lo = 0, hi = 0;
			while (In(ids, x - (lo + 1) * dx, y - (lo + 1) * dy) && ids[x - (lo + 1) * dx, y - (lo + 1) * dy] == id) lo++;
			while (In(ids, x + (hi + 1) * dx, y + (hi + 1) * dy) && ids[x + (hi + 1) * dx, y + (hi + 1) * dy] == id) hi++;
			if (lo + hi + 1 < 3) continue;
			m.score += lo + hi + 1;
			for (int k = -lo; k <= hi; k++) {
				int px = x + k * dx, py = y + k * dy;
				int sx = px == m.fromX && py == m.fromY ? m.toX : px == m.toX && py == m.toY ? m.fromX : px;
				int sy = px == m.fromX && py == m.fromY ? m.toY : px == m.toX && py == m.toY ? m.fromY : py;
				Chip c = FieldAssistant.main.GetSlot(sx, sy).GetChip();
				if (!m.flashed.Contains(c)) m.flashed.Add(c);
			}
		}
	}

	static bool In (int[,] a, int x, int y) {
		return x >= 0 && y >= 0 && x < a.GetLength(0) && y < a.GetLength(1);
	}

	/// <summary>
	/// For Link: the longest chain of touching chips of one colour, or null when none has three.
	/// </summary>
	public List<LinkChip> BestLink () {
		List<LinkChip> best = null;
		foreach (List<LinkChip> t in LinkChip.tas()) {
			if (t.Count < 3 || t[0].id < 0 || (best != null && t.Count <= best.Count)) continue;
			List<LinkChip> path = LinkChip.pluslongchemin(t);
			if (best == null || path.Count > best.Count) best = path;
		}
		return best != null && best.Count >= 3 ? best : null;
	}

	bool HasMove () {
		if (GameTypeManager.Instance.isLinkGame()) return LinkChip.tas().Exists(t => t.Count >= 3 && t[0].id >= 0);
		return FindMoves().Count > 0;
	}
	#endregion

	#region Level
	IEnumerator LevelRoutine () {
		int seenSwap = 0, swapEventCount = 0;
		bool weedPending = false;
		while (true) {
			yield return 0;
			if (swapEvent != seenSwap) {
				seenSwap = swapEvent;
				swapEventCount = eventCount;
				weedPending = true;
				canPlayBounce = true;
			}
			if (limitation == Limitation.Time && isPlaying && !isBurningEndLevel && InputAllowed())
				timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
			reachedTheTarget = IsTargetReached();
			if (!CanIWait()) continue;
			if (weedPending) {
				weedPending = false;
				if (Weed.lastSwapWithCrush < swapEventCount) Weed.Grow();
				continue;
			}
			bool outOfLimit = limitation == Limitation.Moves ? movesCount <= 0 : timeLeft <= 0;
			bool botDone = BadAssBot.ins.isBotActive && reachedTheTarget && score >= LevelProfile.main.thirdStarScore;
			if (!outOfLimit && !botDone && !(reachedTheTarget && target != FieldTarget.Score)) continue;
			if (reachedTheTarget) {
				yield return StartCoroutine(WinRoutine());
				yield break;
			}
			ShowLosePopup();
			while (limitation == Limitation.Moves ? movesCount <= 0 : timeLeft <= 0) yield return 0;
			isPlaying = true;
		}
	}

	bool IsTargetReached () {
		switch (target) {
		case FieldTarget.Jelly: return jelliesLeft <= 0;
		case FieldTarget.Block: return blocksLeft <= 0;
		case FieldTarget.SugarDrop: return targetSugarDropsCount <= 0;
		case FieldTarget.Stone: return stoneBroken >= LevelProfile.main.stonesAtStartCount;
		case FieldTarget.Branch: return branchesLeft <= 0;
		case FieldTarget.Color:
			foreach (int n in countOfEachTargetCount) if (n > 0) return false;
			return true;
		default: return score >= LevelProfile.main.firstStarScore;
		}
	}

	/// <summary>
	/// Burns the moves left, then GameManager saves the result and shows "YouWin".
	/// </summary>
	IEnumerator WinRoutine () {
		isBurningEndLevel = true;
		yield return StartCoroutine(BurnLastMovesToPowerups());
		while (!CanIWait()) yield return 0;
		isPlaying = false;
		BadAssBot.ins.YouWon();
		GameManager.Instance.showWinPopup();
	}

	/// <summary>
	/// Each move left (or each five seconds) becomes a bomb; then every bomb goes off.
	/// </summary>
	protected virtual IEnumerator BurnLastMovesToPowerups () {
		yield return StartCoroutine(CollapseAllPowerups());
		MoveLeftBeforeParty = movesCount;
		int n = limitation == Limitation.Moves ? movesCount : Mathf.CeilToInt(timeLeft / 5f);
		while (n-- > 0) {
			if (limitation == Limitation.Moves) movesCount--;
			else timeLeft = Mathf.Max(0, timeLeft - 5);
			FieldAssistant.main.AddPowerup(Random.Range(0, 2) == 0 ? Powerup.SimpleBomb : Powerup.CrossBomb, true);
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(CollapseAllPowerups());
	}

	/// <summary>
	/// Sets off the bombs on the board one at a time until none is left.
	/// </summary>
	public IEnumerator CollapseAllPowerups () {
		while (true) {
			while (!CanIWait()) yield return 0;
			Chip bomb = null;
			foreach (Chip c in FindObjectsOfType<Chip>())
				if (c.parentSlot && !c.destroing && !c.parentSlot.slot.GetBlock() && c.chipType.EndsWith("Bomb")) bomb = c;
			if (!bomb) yield break;
			EventCounter();
			bomb.SetScore(1);
			bomb.DestroyChip();
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void ShowLosePopup () {
		isPlaying = false;
		BadAssBot.ins.YouLost();
		GameManager.Instance.showLosePopup(false);
	}

	public void AddExtraMovesWithCoins (int price) {
		BonusManager.TakeItem("coins", price);
		AddExtraMovesFromVideoAds();
	}

	public void AddExtraMovesFromVideoAds () {
		movesCount += 5;
		GameManager.haveUseExtaMove = true;
	}

	public void AddExtraTimeWithCoins (int price) {
		BonusManager.TakeItem("coins", price);
		AddExtraTimeFromVideoAds();
	}

	public void AddExtraTimeFromVideoAds () {
		timeLeft += 15;
		GameManager.haveUseExtaMove = true;
	}
	#endregion

	#region Hints and shuffle
	IEnumerator HintRoutine () {
		float idle = 0;
		int hinted = -1;
		while (true) {
			yield return 0;
			if (!CanIWait() || isBurningEndLevel || !InputAllowed() || (eventCount == hinted && !BadAssBot.ins.isBotActive) || ControlAssistant.main.pressedChip) {
				idle = 0;
				continue;
			}
			idle += Time.deltaTime;
			if (idle < (BadAssBot.ins.isBotActive ? 0.3f : 4f)) continue;
			idle = 0;
			hinted = eventCount;
			ShowHint();
		}
	}

	/// <summary>
	/// Flashes one of the first moves found; with the bot on, plays the best one instead.
	/// </summary>
	protected virtual bool ShowHint () {
		if (!isPlaying) return false;
		bool bot = BadAssBot.ins.isBotActive;
		if (bot && (movesCount <= 0 || (reachedTheTarget && (target != FieldTarget.Score || score >= LevelProfile.main.thirdStarScore)))) return false;
		if (GameTypeManager.Instance.isLinkGame()) {
			List<LinkChip> path = BestLink();
			if (path == null) return false;
			if (bot) {
				BadAssBot.ins.SetMoveUsed();
				ControlAssistant.main.PlayLink(path);
			} else foreach (LinkChip c in path) c.Flashing(eventCount);
			return true;
		}
		List<Move> moves = FindMoves();
		if (moves.Count == 0) return false;
		if (bot) {
			Move best = moves[0];
			foreach (Move m in moves) if (m.score > best.score) best = m;
			BadAssBot.ins.SetMoveUsed();
			FieldAssistant fa = FieldAssistant.main;
			AnimationAssistant.main.SwapTwoItem(fa.GetSlot(best.fromX, best.fromY).GetChip(), fa.GetSlot(best.toX, best.toY).GetChip());
			return true;
		}
		if (tutorialMove != null) return false;
		moves[Random.Range(0, Mathf.Min(3, moves.Count))].flash();
		return true;
	}

	IEnumerator ShuffleRoutine () {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			if (CanIWait() && !isBurningEndLevel && InputAllowed() && !ControlAssistant.main.pressedChip)
				yield return StartCoroutine(Shuffle(false));
		}
	}

	/// <summary>
	/// With no move left (or when forced), trades the free chips' places until a move exists and
	/// no line stands; Link first tries ForceComboOnField.
	/// </summary>
	public virtual IEnumerator Shuffle (bool f) {
		if (!f && HasMove()) yield break;
		if (!f && FieldAssistant.main.ForceComboOnField()) yield break;
		if (!isPlaying) yield break;
		GameManager.Instance.canMoveChip = false;
		if (!BadAssBot.ins.isBotActive) {
			GlobalManager.Instance.DialogMessagePopupText = f ? string.Empty : "No more matches";
			AudioAssistant.Shot("shuffleIntro");
			UIServerNix.main.ShowPageOver("Shuffle");
			yield return new WaitForSeconds(1.5f);
			UIServerNix.main.HidePageOver("Shuffle");
		}
		AudioAssistant.Shot("shuffleExit");
		shuffleCount++;
		GameManager.Instance.ShuffleShow();
		isPlaying = false;
		List<Chip> chips = new List<Chip>();
		List<Slot> slots = new List<Slot>();
		foreach (SlotForChip sc in FindObjectsOfType<SlotForChip>())
			if (sc.chip && sc.chip.id >= 0 && !sc.chip.destroing && !sc.slot.GetBlock() && !sc.slot.IsChipWithStone()) {
				chips.Add(sc.chip);
				slots.Add(sc.slot);
			}
		bool done = false;
		for (int i = 0; i < 200 && !done; i++) {
			Common.shuffleMe(chips);
			for (int k = 0; k < chips.Count; k++) slots[k].SetChip(chips[k]);
			done = HasMove() && FindSolutions().Count == 0;
		}
		GameManager.Instance.ShuffleHide();
		GameManager.Instance.canMoveChip = true;
		if (!done) {
			ShowLosePopup();
			yield break;
		}
		isPlaying = true;
	}
	#endregion

	#region Tutorial
	/// <summary>
	/// The best swap on the board before the first move of a running session, else null.
	/// </summary>
	public Move GetTutorialMove () {
		if (swapEvent > 0 || !isPlaying) return null;
		Move best = null;
		foreach (Move m in FindMoves()) if (best == null || m.score > best.score) best = m;
		return best;
	}

	/// <summary>
	/// Greys every chip but those of the move, which becomes the only swap allowed, and starts the
	/// tutorial hand.
	/// </summary>
	public void BlockAllButMove (Move move) {
		if (move == null) return;
		tutorialMove = move;
		Chip from = FieldAssistant.main.GetSlot(move.fromX, move.fromY).GetChip();
		foreach (Chip c in FindObjectsOfType<Chip>()) {
			SpriteRenderer r = c.GetComponent<SpriteRenderer>();
			if (r) r.color = c == from || move.flashed.Contains(c) ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		eventCount++;
		TutorialManager.Instance.StartMatchHandAnim(move.fromX, move.fromY, move.toX, move.toY);
	}

	/// <summary>
	/// Ends a tutorial step: every chip gets its colour back.
	/// </summary>
	public void UnblockAll () {
		tutorialMove = null;
		foreach (Chip c in FindObjectsOfType<Chip>()) {
			SpriteRenderer r = c.GetComponent<SpriteRenderer>();
			if (r) r.color = Color.white;
		}
	}
	#endregion
}
