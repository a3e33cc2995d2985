/*
 * Runs the same-game mode of a session: tapping a connected group of two or more same-id chips
 * clears it, and this class finds, hints, bot-plays and shuffles such groups. SameGameMove
 * flood-fills a group from one cell and later applies it, crushing blocks and jelly and granting
 * powerups. FindMovesSame scans the board and yields each group once, feeding ShowHint, canMove
 * and the tutorial. ShowHint either plays a group through BadAssBot or flashes one of the first
 * few groups. Shuffle reorders chips when no group exists, and tutorialSameMove, set by
 * BlockAllButMove, stops the random hint flashes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SameGameSessionAssistant : SessionAssistant {

	FieldTarget _sessionType;
	public FieldTarget sessionType { get{ return _sessionType; } }

	/// <summary>
	/// Casts the shared main instance, so it throws if main holds a different SessionAssistant
	/// type.
	/// </summary>
	public static SameGameSessionAssistant mainSame { get { return (SameGameSessionAssistant) main; } }

	protected override IEnumerator BurnLastMovesToPowerups ()
	{
		yield return StartCoroutine( CollapseAllPowerups () );
		MoveLeftBeforeParty = movesCount;
		int newBombs = 0;
		switch ( LevelProfile.main.limitation ) {
		case Limitation.Moves: newBombs = movesCount; break;
		// Time left is rounded up, so 3.2 seconds gives 4 bombs.
		case Limitation.Time: newBombs = Mathf.CeilToInt( timeLeft ); break;
		}
		// Only level indices 0 to 4 get this bomb rain; later levels run the base routine.
		if ( GameManager.Instance.currentLevelIdx < 5 ) {
			while ( newBombs != 0 ) {
				newBombs--;
				movesCount--;
				timeLeft--;
				// Range with int bounds excludes the upper bound, so rnd is 0 or 1 and each bomb
				// kind is picked about half the time.
				int rnd = Random.Range( 0, 2 );
				switch ( rnd ) {
				case 0:
					FieldAssistant.main.AddPowerup( Powerup.SimpleBomb, true );
					break;
				case 1:
					FieldAssistant.main.AddPowerup( Powerup.CrossBomb, true );
					break;
				}
				yield return new WaitForSeconds( 0.1f );
			}
			yield return new WaitForSeconds ( 0.5f );
			yield return StartCoroutine( CollapseAllPowerups () );
		} else {
			// The base enumerator is stepped by hand, so its yields run inside this coroutine
			// instead of as a separately started one.
			IEnumerator baseRoutine = base.BurnLastMovesToPowerups();
			while ( baseRoutine.MoveNext() ) {
				yield return baseRoutine.Current;
			}
		}
	}

	public override void StartSession( FieldTarget sessionType, Limitation limitationType )
	{
		// Stored before the base call, so the sessionType property already holds the new value
		// while base setup runs.
		_sessionType = sessionType;

		base.StartSession( sessionType, limitationType );

		if (TutorialManager.Instance.HasTuto()) {
			// 게임시작전 튜토리얼에 걸려있는 상황이라면 아이템버튼은 비활성
			GameManager.Instance.BottomBarButtonGrayNow();
		}
		else {
			// With no pending tutorial, the item buttons are made usable again.
			GameManager.Instance.BottomBarButtonUNGrayNow();
		}
	}

	protected override IEnumerator FindingSolutionsRoutine ()
	{
		// Yields once and ends, so the base solution search is not run in this mode.
		yield return 1;
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public override bool CanIMatch ()
	{
		// Matching also waits until no chip is held by a press.
		return base.CanIMatch () && ControlAssistant.main.pressedChip == null;
	}

	/// <summary>
	/// Any non-null chip whose id is not -1 counts as coloured; FindMovesSame skips id -1 chips the
	/// same way.
	/// </summary>
	public static bool isColor( Chip c )
	{
		if ( c == null ) return false;
		if ( c.id == -1 ) return false;

		return true;
	}

	/// <summary>
	/// One tappable group: flashed holds its connected chips, and in this class score is read only
	/// by the sorts in ShowHint and GetTutorialMoveSame.
	/// </summary>
	public class SameGameMove
	{

		public HashSet<Chip> flashed;
		public float score;

		/// <summary>
		/// Seeds a flood fill from (x, y) with that cell's chip id; a missing slot or empty cell
		/// leaves flashed empty, so valid is false.
		/// </summary>
		public SameGameMove( int x, int y )
		{
			flashed = new HashSet<Chip>();
			Slot s = FieldAssistant.main.GetSlot( x, y );
			if ( s != null ) {
				Chip c = s.GetChip();
				if ( c != null ) {
					check( x, y, c.id );
				}
			}
		}

		/// <summary>
		/// A lone chip is not a move; at least two connected chips are required.
		/// </summary>
		public bool valid { get { return flashed != null && flashed.Count >= 2; } }
		/// <summary>
		/// Recursive four-way flood fill: out-of-range, missing, empty, already collected or
		/// differently coloured cells stop a branch, so each chip is added once and the recursion
		/// ends. Example: starting at the middle of a row of three red chips adds the middle, then
		/// the left, then the right.
		/// </summary>
		void check( int x, int y, int color )
		{
			if ( x < 0 ) return;
			if ( y < 0 ) return;
			if ( x >= LevelProfile.main.width ) return;
			if ( y >= LevelProfile.main.height ) return;

			Slot s = FieldAssistant.main.GetSlot( x, y );
			if ( s == null ) return;

			Chip c = s.GetChip();
			if ( c == null ) return;

			if ( flashed.Contains( c ) ) return;
			if ( c.id != color ) return;

			flashed.Add( c );

			int[] dx = new int[] { -1, 1, 0, 0 };
			int[] dy = new int[] { 0, 0, -1, 1 };

			for ( int k = 0; k < 4; k++ ) {
				check( x + dx[k], y + dy[k], color );
			}
		}

		public void flash()
		{
			foreach ( Chip c in flashed ) {
				c.Flashing( SessionAssistant.main.eventCount );
			}
		}

		public void apply()
		{
			int fc = flashed.Count;
			foreach ( Chip c in flashed ) {
				Slot s = c.parentSlot.slot;
				// Every chip gets the whole group size for scoring, so a 6-chip group passes 6 to
				// each.
				c.SetScore(flashed.Count );
				// BlockCrush runs only on slots without a block, and any jelly under the chip is
				// crushed as well.
				if ( s.GetBlock() == null ) {
					FieldAssistant.main.BlockCrush( s.x, s.y, true );
				}
				if ( s.GetJelly() != null ) {
					FieldAssistant.main.JellyCrush( s.x, s.y );
				}
				c.DestroyChip();
			}

			// One powerup per full five chips: 12 chips give 2, and 4 chips give none.
			int p = fc / 5;

			for ( int k = 0; k < p; k++ ) {
				// r runs from 0 to 8, so SimpleBomb has a 4 in 9 chance, CrossBomb 3 in 9 and
				// ColorBomb 2 in 9.
				int r = UnityEngine.Random.Range( 0, 9 );
				if ( r == 0 || r == 1 || r == 2 || r == 3 ) {
					FieldAssistant.main.AddPowerup( Powerup.SimpleBomb );
				} else if ( r == 4 || r == 5 || r == 6 ) {
					FieldAssistant.main.AddPowerup( Powerup.CrossBomb );
				} else if ( r == 7 || r == 8 ) {
					FieldAssistant.main.AddPowerup( Powerup.ColorBomb );
				}
			}
		}

	}

	/// <summary>
	/// Lazily yields each valid group once, scanning columns and then rows; history holds every
	/// chip already in a yielded group, so later cells of that group are skipped. The board is read
	/// as the enumeration proceeds, not when the call is made.
	/// </summary>
	IEnumerable<SameGameMove> FindMovesSame( bool computeBomb )
	{
		int mx = LevelProfile.main.width;
		int my = LevelProfile.main.height;

		HashSet<Chip> history = new HashSet<Chip>();

		for ( int x = 0; x < mx; x++ ) {
			for ( int y = 0; y < my; y++ ) {
				Slot s = FieldAssistant.main.GetSlot( x, y );
				if ( s == null ) continue;
				Chip ch = s.GetChip();
				if ( ch == null ) continue;
				if ( ch.id == -1 ) continue;
				if ( history.Contains( ch ) ) continue;

				SameGameMove move = new SameGameMove( x, y );
				if ( !move.valid ) continue;
				foreach ( Chip chp in move.flashed ) {
					history.Add( chp );
				}
				yield return move;
			}
		}
	}

	/// <summary>
	/// Finds every run of three consecutive equal ids in chips, adds those chips to the move and
	/// returns how many were new. Example: ids 2,2,2,5 add entries 0 to 2 and return 3 if none of
	/// them were already flashed.
	/// </summary>
	public int checkSlideAligns( SameGameMove m, Chip[] chips )
	{
		int addedChips = 0;
		for ( int x = 1, t = chips.Length; x < ( t - 1 ); x++ ) {
			if ( chips[x] != null && chips[x - 1] != null && chips[x + 1] != null && chips[x].id == chips[x - 1].id && chips[x].id == chips[x + 1].id ) {
				for ( int i = -1; i <= 1; i++ ) {
					if ( !m.flashed.Contains( chips[x + i] ) ) {
						m.flashed.Add( chips[x + i] );
						addedChips++;
					}
				}
			}
		}
		return addedChips;
	}

	void SelectBestBotPlay( List<SameGameMove> moves )
	{
		SameGameMove move = SameGameBot.Select( moves );
		BotPlayThatMovePlease( move );
	}

	void BotPlayThatMovePlease( SameGameMove move )
	{
		// A missing or single-chip move only advances the event counter and spends no move.
		if ( move == null || move.flashed.Count <= 1 ) {
			SessionAssistant.main.EventCounter();
			return;
		}
		Debug.Log("move.flashed="+move.flashed.Count+" -- "+SessionAssistant.main.movesCount);
		SessionAssistant.main.EventCounter();
		SessionAssistant.main.swapEvent++;
		// A played move costs one move and is recorded with BadAssBot before its chips are
		// cleared.
		SessionAssistant.main.movesCount--;
		SessionAssistant.main.firstChipGeneration = false;

		BadAssBot.ins.SetMoveUsed();

		move.apply();
	}

	protected override bool ShowHint ()
	{
		// Returning false skips the hint; true is returned once a search has run, even if it found
		// no group.
		if ( isPlaying == false ) return false;
		// The bot waits while no moves are left, chips fall or animate, the target is met or the
		// end-of-level burn runs.
		if ( BadAssBot.ins.isBotActive ) {
			if ( SessionAssistant.main.movesCount <= 0 ) return false;
			if ( SessionAssistant.main.gravity > 0 ) return false;
			if ( SessionAssistant.main.animate > 0 ) return false;

			if ( _sessionType == FieldTarget.SCORE ) {
				// In score mode, the bot keeps playing after the target until the third-star
				// score is reached.
				if ( SessionAssistant.main.reachedTheTarget && score >= LevelProfile.main.thirdStarScore ) return false;
			} else {
				if ( SessionAssistant.main.reachedTheTarget ) return false; ;
			}
			if ( SessionAssistant.main.isBurningEndLevel ) return false;
		}

		// The enumeration is lazy; each branch below decides how much of it is read.
		IEnumerable<SameGameMove> foundMoves = FindMovesSame( BadAssBot.ins.isBotActive );

		if ( BadAssBot.ins.isBotActive ) {
			List<SameGameMove> moves = new List<SameGameMove>();
			// The bot path reads every group so that one can be chosen from all of them.
			moves.AddRange( foundMoves );
			// Descending by score.
			moves.Sort( ( a , b ) => b.score.CompareTo( a.score ) );
			SelectBestBotPlay( moves );
		} else {
			// While a tutorial move is set, no random hint is flashed.
			if( tutorialSameMove == null ){
				List<SameGameMove> moves = new List<SameGameMove>();
				IEnumerator<SameGameMove> e =  foundMoves.GetEnumerator();
				// Only the first three groups in scan order are built, and one of them is flashed
				// at random.
				for(int i=0;i<3 && e.MoveNext();i++){
					moves.Add(e.Current);
				}

				if(moves.Count>0)moves[UnityEngine.Random.Range(0,moves.Count)].flash();
			}
		}
		return true;
	}

	public bool canMove {
		get {
			// Stops at the first valid group, so the full board is scanned only when no move
			// exists.
			IEnumerable<SameGameMove> foundMoves = FindMovesSame( false );
			IEnumerator ienum = foundMoves.GetEnumerator();
			return ienum.MoveNext();
		}
	}

	/// <summary>
	/// Reshuffles the chips when no group exists or when f forces it. Slots gather at the world
	/// origin, chips are swapped in random passes until a group appears, and then the slots move
	/// back. isPlaying and canMoveChip stay off meanwhile.
	/// </summary>
	public override IEnumerator Shuffle( bool f )
	{
		bool force =  f ;
		if ( canMove && force == false ) {
			yield break;
		}
		if ( isPlaying == false ) {
			yield break;
		}
		Debug.Log("shuffle "+force + " "+canMove);
		GameManager.Instance.canMoveChip = false;
		// Players see a shuffle notice, with empty text when the shuffle is forced; the bot just
		// waits two seconds.
		if ( BadAssBot.ins.isBotActive == false ) {
			if ( f ) {
				GlobalManager.Instance.DialogMessagePopupText = string.Empty;
			} else {
				GlobalManager.Instance.DialogMessagePopupText = "No more matches";
			}
			AudioAssistant.Shot( "shuffleIntro" );
			UIServerNix.main.ShowPageOver( "Shuffle" );
			yield return new WaitForSeconds( 1.5f );
			UIServerNix.main.HidePageOver( "Shuffle" );
			yield return new WaitForSeconds( 0.7f );
		} else {
			yield return new WaitForSeconds( 2.0f );
		}

		AudioAssistant.Shot( "shuffleExit" );

		SessionAssistant.main.shuffleCount++;

		GameManager.Instance.ShuffleShow();


		isPlaying = false;
		Slot[] slots = FindObjectsOfType<Slot>();
		Dictionary<Slot,Vector3> positions = new Dictionary<Slot, Vector3>();
		foreach ( Slot s in slots ) {
			positions.Add( s, s.transform.position );
		}

		// t grows by three times the unscaled frame time, so the gather lasts about a third of a
		// second whatever the time scale.
		float t = 0.0f;
		while ( t < 1 ) {
			t += Time.unscaledDeltaTime * 3.0f;
			for ( int i = 0; i < slots.Length; i++ ) {
				slots[i].transform.position = Vector3.Lerp( positions[ slots[ i ] ], Vector3.zero, t );
			}
			yield return 0;
		}

		int itrn = 0;

		bool cm  = canMove ;
		// A forced shuffle runs at least one pass even when a move exists, because f is cleared
		// only inside the loop.
		while ( f || cm == false ) {
			// After 151 passes with still no group, the lose popup shows and the coroutine stops.
			if ( itrn > 150 ) {
				if ( cm == false ) {
					ShowLosePopup();
					GameManager.Instance.ShuffleHide();
					GameManager.Instance.canMoveChip = true;
					yield break;
				} else break;
			}
				
			f = false;

			EventCounter();
			SlotForChip[] scs = FindObjectsOfType<SlotForChip>();

			// Each slot swaps with a random slot at or after it; pairs with an empty slot, a
			// SugarChip or a stone chip are skipped.
			for ( int i = 0; i < scs.Length; i++ ) {
				int j = UnityEngine.Random.Range( i, scs.Length );
				if ( j == i ) continue;

				if ( scs[i].chip == null || scs[j].chip == null ) continue;

				if ( scs[i].chip.chipType == "SugarChip" || scs[j].chip.chipType == "SugarChip" ) continue;		
				if (scs[i].chip.chipType == "SimpleChip") {
					StoneChip stone = scs[i].chip.GetComponent<StoneChip> ();
					if (stone != null) {
						continue;
					}
				}
				if ( scs[i].chip.chipType == "SimpleChip" && FieldAssistant.main.IsThisAStone( scs[i].slot.x, scs[i].slot.y ) || scs[j].chip.chipType == "SimpleChip" && FieldAssistant.main.IsThisAStone( scs[j].slot.x, scs[j].slot.y ) ) continue;

				AnimationAssistant.main.SwapTwoItemNow( scs[i].chip, scs[j].chip );
			}
			// canMove is rechecked one frame after the swaps.
			yield return 0;
			cm = canMove;
			Debug.Log("canMove = "+cm);
			itrn++;
			yield return 0;
		}
		GameManager.Instance.ShuffleHide();

		t = 0.0f;
		while ( t < 1 ) {
			t += Time.unscaledDeltaTime * 3.0f;
			for ( int i = 0; i < slots.Length; i++ ) {
				slots[i].transform.position = Vector3.Lerp( Vector3.zero, positions[ slots[ i ] ], t );
			}
			yield return 0;
		}

		isPlaying = true;
		GameManager.Instance.canMoveChip = true;
	}

	/// <summary>
	/// Set by BlockAllButMove; while it is non-null, ShowHint does not flash random hints.
	/// </summary>
	public SameGameMove tutorialSameMove = null;
	/// <summary>
	/// Shows the tutorial group in full colour, greys every other chip to half brightness and
	/// starts the hand animation on one group chip, with the same cell given as both start and end.
	/// </summary>
	public void BlockAllButMove( SameGameMove _move )
	{
		if (_move == null) {
			return;
		}

		tutorialSameMove = _move;
		Chip[] allChips = GameObject.FindObjectsOfType<Chip>();
		List<Chip> clist = new List<Chip>();
		List<Chip> dlist = new List<Chip>();
		Chip matchChip = null;

		for (int x = 0; x < FieldAssistant.main.field.width; x++) {
			for (int y = 0; y < FieldAssistant.main.field.height; y++) {
				Slot s = FieldAssistant.main.GetSlot (x, y);
				if (s) {
					Chip c = s.GetChip ();
					if (c) {
						if (_move.flashed.Contains ( c )) {
							// matchChip ends up as the last group chip in column-then-row order.
							matchChip = c;
							clist.Add( c );
						} else {
							dlist.Add( c );
						}
					}
				}
			}
		}

		foreach (Chip c in clist) {
			c.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
		}
		foreach (Chip c in dlist) {
			c.GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,1f);
		}

		++eventCount;

		TutorialManager.Instance.StartMatchHandAnim (matchChip.parentSlot.slot.x, matchChip.parentSlot.slot.y, matchChip.parentSlot.slot.x, matchChip.parentSlot.slot.y);
	}


	/// <summary>
	/// Collects every group, sorts the groups by score in descending order and lets SameGameBot
	/// pick the tutorial move.
	/// </summary>
	public SameGameMove GetTutorialMoveSame(){
		List<SameGameMove> mvs = new List<SameGameMove>( FindMovesSame( true ));
		mvs.Sort( ( a , b ) => b.score.CompareTo( a.score ) );
		return SameGameBot.Select( mvs);
	}
}
