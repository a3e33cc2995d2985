/*
 * Session logic in which a move shifts one column by dy or one row by dx. FindMovesSlide lazily
 * lists every shift that scores, rating each by the runs of three or more it would create and, if
 * asked, by the chips its bombs would clear. ShowHint flashes a random early move for a player, or
 * sorts all moves and plays the SlideBot choice when the bot is active. canMove and Shuffle use
 * the same search to detect a board with no moves and reshuffle it. BlockAllButMove grays out
 * every chip except those of a tutorial move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlideSessionAssistant : SessionAssistant
{
	/// <summary>
	/// Set by StartSession; ShowHint reads it to decide when the bot must stop.
	/// </summary>
	private FieldTarget _sessionType;

	public static SlideSessionAssistant mainSlide {
		get {
			return (SlideSessionAssistant)SessionAssistant.main;
		}
	}

	public FieldTarget sessionType {
		get {
			return _sessionType;
		}
	}

	public override void StartSession(FieldTarget sessionType, Limitation limitationType)
	{
		_sessionType=sessionType;
		base.StartSession (sessionType, limitationType);
		if(TutorialManager.Instance.HasTuto()){
			GameManager.Instance.BottomBarButtonGrayNow();
		}else{
			GameManager.Instance.BottomBarButtonUNGrayNow();
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
	}

	public override bool CanIMatch ()
	{
		// Matching is held off while a chip is pressed.
		return base.CanIMatch () && ControlAssistant.main.pressedChip == null;
	}

	public static bool isColor(Chip c){
		return c && c.id != -1;
	}

	public static bool isMovable(Chip c){
		// Like isColor, but also requires that the chip's slot holds no block.
		return c && c.id != -1 && c.parentSlot.slot.GetBlock () == null;
	}
	
	/// <summary>
	/// Column pass first, then row pass. Each candidate is scored against the current board next to
	/// the shifted line. A fresh SlideMove is made only after a yield, so a yielded move is never
	/// changed later and a zero-score one is reused.
	/// </summary>
	IEnumerable<SlideMove> FindMovesSlide(bool computeBomb){
		SlideMove m = new SlideMove();
		int scores;
		for(int x=0; x<LevelProfile.main.width; ++x){
			for(int dy=0; dy<LevelProfile.main.height; ++dy){
				m.x=x;m.dy=dy;
				m.flashed = new List<Chip> ();
				// The previous move's array is passed back in along with the column index and
				// offset.
				m.newCol = SlideControlAssistant.mainSlide.NewCol(x,dy,m.newCol);
				scores=0;
				for(int y=0; y<m.newCol.Length; ++y){
					Chip c = m.newCol[y];
					if(!c) continue;
					if(!isColor(c)) continue;
					int scoreLeft=0;
					List<Chip> lflashed = new List<Chip>();
					for(int xLeft=x-1; xLeft >= 0; --xLeft){
						Slot sLeft= FieldAssistant.main.GetSlot(xLeft,y);
						if(sLeft == null) break;
						Chip cLeft=sLeft.GetChip();
						if(cLeft == null) break;
						if(!isColor(cLeft)) break;
						if(cLeft.id != c.id) break;
						++scoreLeft;
						lflashed.Add(cLeft);
					}
					int scoreRight=0;
					for(int xRight=x+1; xRight < LevelProfile.main.width; ++xRight){
						Slot sRight= FieldAssistant.main.GetSlot(xRight,y);
						if(sRight == null) break;
						Chip cRight=sRight.GetChip();
						if(cRight == null) break;
						if(!isColor(cRight)) break;
						if(cRight.id != c.id) break;
						++scoreRight;
						lflashed.Add(cRight);
					}
					// Example: chip id 2 with two id-2 chips to its left and an id-5 chip to its
					// right gives 1+2+0=3, so it scores and is flashed. With only one matching
					// neighbour the total is 2, which scores 0.
					int score= 1 + scoreLeft + scoreRight;
					if(score < 3){
						score=0;
					} else {
						m.flashed.Add(c);
						m.flashed.AddRange(lflashed);
					}
					scores += score;
				}
				// Adds runs that form inside the shifted column itself.
				scores += checkSlideAligns(m,m.newCol);
				m.score = scores;
				// Bomb effects are only computed on request, because each flashed chip triggers a
				// scan of the whole board.
				if(computeBomb){
					m.checkBombs();
				}
				if(m.score != 0){
					yield return m;
					m = new SlideMove();
				}
			}
		}
		// Clears newCol so newX and newY treat a reused move as a row shift and not a column
		// shift.
		m.x=0;m.dy=0;m.newCol=null;
		for(int y=0; y<LevelProfile.main.height; ++y){
			for(int dx=0; dx<LevelProfile.main.width; ++dx){
				m.y=y;m.dx=dx;
				m.flashed = new List<Chip>();
				m.newLine = SlideControlAssistant.mainSlide.NewLine(y,dx,m.newLine);
				scores=0;
				for(int x=0; x<m.newLine.Length; ++x){
					Chip c = m.newLine[x];
					if(!c) continue;
					if(!isColor(c)) continue;
					List<Chip> lflashed = new List<Chip>();
					int scoreTop=0;
					for(int yTop=y-1; yTop >= 0; --yTop){
						Slot sTop= FieldAssistant.main.GetSlot(x,yTop);
						if(sTop == null) break;
						Chip cTop=sTop.GetChip();
						if(cTop == null) break;
						if(!isColor(cTop)) break;
						if(cTop.id != c.id) break;
						++scoreTop;
						lflashed.Add(cTop);
					}
					int scoreBottom=0;
					for(int yBottom=y+1; yBottom < LevelProfile.main.height; ++yBottom){
						Slot sBottom= FieldAssistant.main.GetSlot(x,yBottom);
						if(sBottom == null) break;
						Chip cBottom=sBottom.GetChip();
						if(cBottom == null) break;
						if(!isColor(cBottom)) break;
						if(cBottom.id != c.id) break;
						++scoreBottom;
						lflashed.Add(cBottom);
					}
					int score= 1 + scoreBottom + scoreTop;
					if(score < 3){
						score=0;
					} else {
						m.flashed.Add(c);
						m.flashed.AddRange(lflashed);
					}
					scores += score;
				}
				scores += checkSlideAligns(m,m.newLine);
				m.score = scores;
				if(computeBomb){
					m.checkBombs();
				}
				if(m.score != 0){
					yield return m;
					m = new SlideMove();
				}
			}
		}
	}
	/// <summary>
	/// Each window of three equal-id chips adds those chips not yet flashed, one point each.
	/// Example: ids [1,1,1,1] give 3 for the first window and 1 for the second, 4 in all. m.flashed
	/// must already exist.
	/// </summary>
	public int checkSlideAligns(SlideMove m, Chip[] chips){
		int score = 0;
		for (int x=1; x<chips.Length-1;++x) {
			if(chips[x] && chips[x-1] && chips[x+1] && chips[x].id == chips[x-1].id && chips[x].id == chips[x+1].id){
				for(int k=-1;k<=1;++k){
					if(!m.flashed.Contains(chips[x+k])){
						m.flashed.Add(chips[x+k]);
						++score;
					}
				}
			}
		}
		return score;
	}

	/// <summary>
	/// A column move sets x and dy, a row move sets y and dx, and the other pair stays 0; apply
	/// performs both shifts with those values.
	/// </summary>
	public class SlideMove
	{
		public int x;
		public int y;
		public int dx;
		public int dy;
		public List<Chip> flashed;
		public List<Chip> bombed;
		public Chip[] newCol;
		public Chip[] newLine;
		public float score;
		/// <summary>
		/// Returns the chip's index in the shifted row if the row moved, otherwise its current slot
		/// x.
		/// </summary>
		public int newX(Chip c){
			if(newLine != null){
				for(int i=0; i<newLine.Length;++i){
					if(newLine[i] == c){
						return i;
					}
				}
			}
			return c.parentSlot.slot.x;
		}
		public int newY(Chip c){
			if(newCol != null){
				for(int i=0; i<newCol.Length;++i){
					if(newCol[i] == c) {
						return i;
					}
				}
			}
			return c.parentSlot.slot.y;
		}
		public override string ToString ()
		{
			return "("+x+", "+y+" => "+dx+","+dy+")";
		}
		public void flash(){
			foreach(Chip c in flashed){
				c.Flashing(SessionAssistant.main.eventCount);
			}
		}
		/// <summary>
		/// Shifts the board, then counts one swap, uses one move and clears firstChipGeneration.
		/// </summary>
		public void apply(){
			SlideControlAssistant.mainSlide.MoveLine(y,dx);
			SlideControlAssistant.mainSlide.MoveColone(x,dy);
			SessionAssistant.main.swapEvent ++;
			SessionAssistant.main.movesCount --;
			SessionAssistant.main.firstChipGeneration = false;
		}
		/// <summary>
		/// Recursively adds to addon the chips cleared by a bomb on c's slot, so chained bombs
		/// spread. Chips already flashed or already in addon are skipped, which stops the recursion
		/// from repeating.
		/// </summary>
		public void computeBomb(Chip c,List<Chip> addon){
			if(c.parentSlot.GetComponentInChildren<SlideColorBomb>()){
				// clear all colors;
				for (int y=0; y<LevelProfile.main.height; ++y) {
					for(int x=0; x<LevelProfile.main.width; ++x){
						Slot s = FieldAssistant.main.GetSlot(x,y);
						if(s == null) continue;
						Chip ct = s.GetChip();
						if(ct == null) continue;
						if(!isColor(ct)) continue;
						if(ct.id != c.id) continue;
						if(flashed.Contains(ct)) continue;
						if(addon.Contains(ct)) continue;
						addon.Add(ct);
						computeBomb(ct,addon);
					}
				}
			} else if (c.parentSlot.GetComponentInChildren<SlideCrossBomb>()) {
				int mx = newX(c);
				int my = newY(c);
				// clear x & y
				for (int y=0; y<LevelProfile.main.height; ++y) {
					for(int x=0; x<LevelProfile.main.width; ++x){
						Slot s = FieldAssistant.main.GetSlot(x,y);
						if(s == null) continue;
						Chip ct = s.GetChip();
						if(ct == null) continue;
						int tx = newX(ct);
						int ty = newY(ct);
						if(flashed.Contains(ct)) continue;
						if(addon.Contains(ct)) continue;
						// A zero minimum means same column or same row after the move. From (3,4),
						// the chip at (3,0) gives min(0,4)=0 and is taken; (2,5) gives 1 and is
						// not.
						if(Mathf.Min(Mathf.Abs(tx - mx),Mathf.Abs(ty - my)) == 0){
							addon.Add(ct);
							computeBomb(ct,addon);
						}
					}
				}
			} else if (c.parentSlot.GetComponentInChildren<SlideSimpleBomb>()) {
				int mx = newX(c);
				int my = newY(c);
				// chip around
				for (int y=0; y<LevelProfile.main.height; ++y) {
					for(int x=0; x<LevelProfile.main.width; ++x){
						Slot s = FieldAssistant.main.GetSlot(x,y);
						if(s == null) continue;
						Chip ct = s.GetChip();
						if(ct == null) continue;
						int tx = newX(ct);
						int ty = newY(ct);
						if(flashed.Contains(ct)) continue;
						if(addon.Contains(ct)) continue;
						// A Chebyshev distance of 1 covers the eight neighbours. From (3,4), (2,5)
						// gives 1 and is taken; (3,6) gives 2, and the bomb's own chip gives 0.
						if(Math.Max(Mathf.Abs(tx - mx),Mathf.Abs(ty - my)) == 1){
							addon.Add(ct);
							computeBomb(ct,addon);
						}
					}
				}
			}
		}
		public void checkBombs()
		{
			bombed = new List<Chip>();
			foreach (Chip c in flashed) {
				computeBomb(c,bombed);
			}
			// Adds one point for each chip a bomb clears.
			score += bombed.Count;
		}
	}
	private void SelectBestBotPlay(List<SlideMove> moves){
		// find the best
		SlideMove max = SlideBot.Select(moves);

		BotPlayThatMovePlease(max);
	}

	/// <summary>
	/// Calls EventCounter even when there is no move, so the session still advances.
	/// </summary>
	private void BotPlayThatMovePlease(SlideMove move)
	{

		if (move == null)
		{
			SessionAssistant.main.EventCounter();
			return;
		}

		BadAssBot.ins.SetMoveUsed();

		move.apply();

		SessionAssistant.main.EventCounter();
	}
	
	/// <summary>
	/// Returns false without searching when not playing, or, for the bot, when no moves are left,
	/// gravity or animation is running, the target is reached (score sessions also need the
	/// third-star score) or the level is ending.
	/// </summary>
	protected override bool ShowHint(){
		if(!isPlaying) return false;
		if(BadAssBot.ins.isBotActive)
		{
			if(SessionAssistant.main.movesCount <= 0 )
				return false;
			if(SessionAssistant.main.gravity > 0 )
				return false;
			if(SessionAssistant.main.animate > 0 )
				return false;
			
			if (_sessionType == FieldTarget.SCORE)
			{
				if(SessionAssistant.main.reachedTheTarget && score >= LevelProfile.main.thirdStarScore)
					return false;
			}
			else
			{
				if(SessionAssistant.main.reachedTheTarget)
					return false;
			}
			if(SessionAssistant.main.isBurningEndLevel)
				return false;
		}
		IEnumerable<SlideMove> foundMoves = FindMovesSlide (BadAssBot.ins.isBotActive);
		if(BadAssBot.ins.isBotActive){
			List<SlideMove> moves = new List<SlideMove>();
			moves.AddRange(foundMoves);
			// Descending by score; ties compare equal, so their order is not fixed.
			moves.Sort(delegate(SlideMove a, SlideMove b) {
				return b.score.CompareTo(a.score);
			});
			SelectBestBotPlay(moves);
		}
		else
		{
			// With no tutorial move set, the lazy search stops after three moves, and one of them
			// is flashed at random.
			if (tutorialSlideMove == null)
			{
                List<SlideMove> moves = new List<SlideMove>();
                IEnumerator<SlideMove> e = foundMoves.GetEnumerator();
                for (var i = 0; i < 3 && e.MoveNext(); i++ )
                {
                    moves.Add(e.Current);
                }
                if (moves.Count > 0)
                    moves[UnityEngine.Random.Range(0, moves.Count)].flash();
			}
		}
		return true;
	}
	
	/// <summary>
	/// Stops at the first scoring shift, so the result is false only when no shift scores at all.
	/// </summary>
	public bool canMove {
		get{
			IEnumerable<SlideMove> foundMoves = FindMovesSlide (false);
			
			IEnumerator enumerator = foundMoves.GetEnumerator();
			return enumerator.MoveNext();
		}
	}
	
	public override IEnumerator Shuffle(bool f){
        bool force = f;
		// An unforced shuffle is skipped while a move exists.
		if(canMove && !force) yield break;
		if(!isPlaying) yield break;
		Debug.Log("shuffle "+force+" "+canMove);
		GameManager.Instance.canMoveChip = false;



		if(!BadAssBot.ins.isBotActive)
		{
			if (f) {
				GlobalManager.Instance.DialogMessagePopupText = string.Empty;
			} else{
				GlobalManager.Instance.DialogMessagePopupText = "No more matches";
			}
			AudioAssistant.Shot("shuffleIntro");
			UIServerNix.main.ShowPageOver("Shuffle");
			yield return new WaitForSeconds(1.5f);
			UIServerNix.main.HidePageOver("Shuffle");
			yield return new WaitForSeconds(0.7f);
		}
		else
		{
			yield return new WaitForSeconds(2f);
		}
		AudioAssistant.Shot("shuffleExit");
		SessionAssistant.main.shuffleCount ++;
		GameManager.Instance.ShuffleShow();
		isPlaying = false;
		Slot[] slots = FindObjectsOfType(typeof(Slot)) as Slot[];
		Dictionary<Slot,Vector3> positions = new Dictionary<Slot, Vector3>();
		foreach(Slot s in slots){
			positions.Add(s,s.transform.position);
		}
		float t=0;
		// t grows by 3 × unscaled delta each frame, so the slots reach the origin in about a third
		// of a second.
		while(t<1){
			t+=Time.unscaledDeltaTime/(1f/3f);
			for(int i=0; i<slots.Length;++i){
				slots[i].transform.position = Vector3.Lerp(positions[slots[i]],Vector3.zero,t);
			}
			yield return 0;
		}
		List<SessionAssistant.Solution> solutions = FindSolutions();
		int itrn=0;
		bool movable = canMove;
		// Shuffles until a move exists and FindSolutions is empty. force is cleared after the
		// first round, so a forced call shuffles at least once.
		while (force || !movable || solutions.Count > 0) {
			// After more than 150 rounds: if there is still no move, the lose popup is shown and
			// the method exits; otherwise it accepts the board.
			if(itrn > 150){
				if(!movable){
					ShowLosePopup();

					GameManager.Instance.ShuffleHide();
					GameManager.Instance.canMoveChip = true;
					yield break;
				}
				break;
			}
			force=false;
			EventCounter ();
			SlotForChip[] sc = FindObjectsOfType(typeof(SlotForChip)) as SlotForChip[];
			for(int i=0; i<sc.Length; ++i){
				int n = UnityEngine.Random.Range(0,i-1);
				// A pair is swapped only if both slots hold chips, neither chip is a SugarChip,
				// and neither is a SimpleChip on a stone. The first chip also must not carry a
				// StoneChip.
				if(sc[i].chip && sc[n].chip && sc[i].chip.chipType != "SugarChip" && sc[n].chip.chipType != "SugarChip" && !(sc[i].chip.chipType=="SimpleChip"&&sc[i].chip.GetComponent<StoneChip>()) && !(sc[i].chip.chipType=="SimpleChip"&&FieldAssistant.main.IsThisAStone(sc[i].slot.x,sc[i].slot.y)) && !(sc[n].chip.chipType=="SimpleChip"&&FieldAssistant.main.IsThisAStone(sc[n].slot.x,sc[n].slot.y))){
					AnimationAssistant.main.SwapTwoItemNow(sc[i].chip , sc[n].chip);
				}
			}
			yield return 0;
			movable = canMove;
			solutions = FindSolutions();
			itrn ++;
			yield return 0;
		}
		GameManager.Instance.ShuffleHide();
		t=0;
		while(t<1){
			t+=Time.unscaledDeltaTime/(1f/3f);
			for(int i=0; i<slots.Length;++i){
				slots[i].transform.position = Vector3.Lerp(Vector3.zero, positions[slots[i]],t);
			}
			yield return 0;
		}

		isPlaying = true;
		GameManager.Instance.canMoveChip = true;
	}
	#region Tutorial
    /// <summary>
    /// Steps from the move's origin along each shifted axis, wrapping back to 0, until it reaches a
    /// slot named "Slot_XxY" whose chip the move flashes. That chip is then highlighted together
    /// with the flashed chips that line up with its target, and everything else is grayed.
    /// </summary>
    public void BlockAllButMove(SlideMove _move)
    {
        Debug.Log("BlockAllButMoveSlide(" + _move + ")");
		if(_move==null)
			return;

		tutorialSlideMove=_move;

        int fromX = _move.x;
        int fromY = _move.y;
        Slot startSlot = null;
        do
        {
            fromX += _move.dx != 0 ? 1 : 0;
            fromY += _move.dy != 0 ? 1 : 0;
            // The check uses >, so index width is also tried. With width 8, fromX goes 7, 8 (Find
            // returns null if no slot has that name), 9, then resets to 0.
            if (fromX > FieldAssistant.main.field.width)
                fromX = 0;
            if (fromY > FieldAssistant.main.field.height)
                fromY = 0;
            GameObject sl = GameObject.Find("Slot_" + fromX + "x" + fromY);
            if (sl != null)
                startSlot = sl.GetComponent<Slot>();
        } while (startSlot == null || startSlot.GetChip () == null || ! _move.flashed.Contains (startSlot.GetChip ()));
        List<Chip> whiten = new List<Chip> ();
        List<Chip> blacken = new List<Chip> (); 
        Chip start = startSlot.GetChip ();
        int tx = _move.newX (start);
        int ty = _move.newY (start);
        for (int x = 0; x < FieldAssistant.main.field.width; ++x) {
            for (int y = 0; y < FieldAssistant.main.field.height; ++y) {
                Slot s = FieldAssistant.main.GetSlot (x, y);
                if (s) {
                    Chip c = s.GetChip ();
                    if (c) {
                        // For a row move, keeps flashed chips in the target column on other rows;
                        // for a column move, keeps flashed chips in the target row on other
                        // columns.
                        if (startSlot == s || (_move.flashed.Contains (c) && ((s.x == tx && _move.dy == 0 && s.y != ty) || (s.y == ty && _move.dx == 0 && s.x != tx)))) {
                            whiten.Add (c);
                        } else {
                            blacken.Add (c);
                        }
                    }
                }
            }
        }
        foreach (Chip w in whiten)
        {
            w.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
        foreach (Chip b in blacken)
        {
            b.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
		// Only the coordinate along the shifted axis advanced, so the index of the line that apply
		// shifts stays the same.
		_move.x=fromX;
		_move.y=fromY;
		tutorialSlideMoveTx=tx;
		tutorialSlideMoveTy=ty;
		eventCount ++;
		TutorialManager.Instance.StartMatchHandAnim(startSlot.x,startSlot.y,tx,ty);
    }
	public int tutorialSlideMoveTx,tutorialSlideMoveTy;
	public SlideMove tutorialSlideMove;
	/// <summary>
	/// Makes the same choice as the bot: all moves with bombs, sorted by score, passed to
	/// SlideBot.Select.
	/// </summary>
	public SlideMove GetTutorialMoveSlide(){
		List<SlideMove> moves = new List<SlideMove> (FindMovesSlide (true));
		moves.Sort (delegate(SlideMove a, SlideMove b) {
			return b.score.CompareTo(a.score);
		});
		return SlideBot.Select (moves);
	}
	#endregion
}
