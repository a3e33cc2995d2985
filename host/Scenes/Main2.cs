/*
 * Builds the game scene in code. Game first makes sure the persistent managers exist, then reads
 * the engine type from GameTypeManager. It creates GameManager with its effect prefabs, the
 * assistants chosen for that engine type, the cached content prefabs and the tutorial hand, and
 * GameCanvas then lays out every page. Content keeps one prefab list per engine type in a static
 * dictionary, so later loads reuse it. Chip and Piece build each prefab through Kind, which picks
 * an engine-prefixed subclass by name when one exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene "Main2" (and "Main2Easter2016", the Easter edition of Match): the assistants of the
/// engine type GameTypeManager names, their content prefabs, GameManager and the game's pages.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Registered as the "Main2" scene; passing false keeps the default engine on the regular field
	/// and control assistants.
	/// </summary>
	static void Main2() { Game(false); }

	/// <summary>
	/// Passing true changes only the default engine branch, which swaps in Match2FieldAssistant and
	/// Match2ControlAssistant; Slide, Same and Link build exactly as in Main2.
	/// </summary>
	static void Main2Easter2016() { Game(true); }

	/// <summary>
	/// Static, so it outlives the scene: each engine type's list is built once and handed back by
	/// Content on later loads while none of its prefabs has been destroyed.
	/// </summary>
	static readonly Dictionary<GameTypeManager.GameEngineType, List<GameObject>> contents = new Dictionary<GameTypeManager.GameEngineType, List<GameObject>>();
	/// <summary>The chip colours in the order of their ids.</summary>
	static readonly string[] colours = { "Red", "Green", "Blue", "Yellow", "Purple", "Orange" };

	static void Game(bool easter)
	{
		// Must come first, because Managers creates GameTypeManager and sets its _type from the
		// host options, which the next lines read; on later scenes it returns at once.
		Managers();
		Ui.Camera();
		GameTypeManager.GameEngineType type = GameTypeManager.Instance._type;
		GameObject gm = Ui.Obj("GameManager", null);
		GameManager g = gm.AddComponent<GameManager>();
		// BombDrop is the only one of the three effect prefabs that gets a component; Plop and
		// KilledBlob are blank sprites only.
		g.BombDropPrefab = Piece("BombDrop", typeof(BombDrop));
		g.plopPrefab = Piece("Plop");
		g.killedBlobPrefab = Piece("KilledBlob");
		Ui.Obj("BadAssBot", null).AddComponent<BadAssBot>();
		GameObject a = Ui.Obj("Assistants", null);
		// Each engine gets one session, one field and one control assistant. Same reuses the Match
		// field and control, and Link alone pairs LinkFieldAssistant with PRIBETEC.VALUESMANAGER.
		switch (type) {
		case GameTypeManager.GameEngineType.Slide:
			a.AddComponent<SlideSessionAssistant>(); a.AddComponent<MatchFieldAssistant>(); a.AddComponent<SlideControlAssistant>(); break;
		case GameTypeManager.GameEngineType.Same:
			a.AddComponent<SameGameSessionAssistant>(); a.AddComponent<MatchFieldAssistant>(); a.AddComponent<MatchControlAssistant>(); break;
		case GameTypeManager.GameEngineType.Link:
			a.AddComponent<MatchSessionAssistant>(); a.AddComponent<LinkFieldAssistant>(); a.AddComponent<MatchControlAssistant>();
			a.AddComponent<PRIBETEC.VALUESMANAGER>(); break;
		default:
			a.AddComponent<MatchSessionAssistant>();
			if (easter) { a.AddComponent<Match2FieldAssistant>(); a.AddComponent<Match2ControlAssistant>(); }
			else { a.AddComponent<MatchFieldAssistant>(); a.AddComponent<MatchControlAssistant>(); }
			break;
		}
		// The animation, berry store and content assistants are added whatever the engine type.
		a.AddComponent<MatchAnimationAssistant>();
		a.AddComponent<MatchBerryStoreAssistant>();
		// When the cached list is still whole, Content returns it, so reloading the scene builds
		// no new prefabs.
		a.AddComponent<MatchContentAssistant>().prefabs = Content(type);
		TutorialManager tm = Ui.Obj("TutorialManager", null).AddComponent<TutorialManager>();
		tm.tutoHand = Ui.Rect("TutoHand", tm.transform).transform;
		tm.tutoHand.gameObject.AddComponent<Image>().sprite = Art("Hand");
		// Built last, once GameManager and the assistants exist.
		GameCanvas();
	}

	/// <summary>
	/// The game's pages: the top bar and power bar (GameUI), the goal, shuffle, game over, win, lose,
	/// pause, dialog message and tutorial pages.
	/// </summary>
	static void GameCanvas()
	{
		GameObject c = Ui.Canvas();
		UIServer ui = c.AddComponent<MatchUIServer>();
		GameObject game = Ui.Panel("GameUI", c.transform);
		Button top = Ui.Button("TopBar", game.transform);
		top.gameObject.AddComponent<TargetTopBar>();
		ui.limitText = Ui.Text("Limit", top.transform);
		ui.scoreText = Ui.Text("Score", top.transform);
		ui.targetText = Ui.Text("Target", top.transform);
		GameObject bar = Ui.Rect("Powerbar", game.transform);
		Ui.Image("Background", bar.transform);
		bar.AddComponent<PowerBar>();
		// Asks for the "Pause" page, which the page table below maps to the "PausePopup" panel.
		Ui.Button("ButtonPause", game.transform, () => UIServerNix.main.ShowPage("Pause"), "II");

		GameObject goal = Hidden("Goal", c.transform);
		GoalPopup gp = goal.AddComponent<GoalPopup>();
		gp.TextScoreStar1 = Ui.Text("Star1", goal.transform);
		gp.TextScoreStar2 = Ui.Text("Star2", goal.transform);
		gp.TextScoreStar3 = Ui.Text("Star3", goal.transform);
		// GoalBox hands the box back through out into the popup's GameObject field and returns its
		// Text, so one call fills both fields for a goal.
		gp.LimitationMovesText = GoalBox("LimitationMoves", goal.transform, out gp.LimitationMoves);
		gp.LimitationTimeText = GoalBox("LimitationTime", goal.transform, out gp.LimitationTime);
		gp.TargetScoreText = GoalBox("TargetScore", goal.transform, out gp.TargetScore);
		gp.TargetJellyText = GoalBox("TargetJelly", goal.transform, out gp.TargetJelly);
		gp.TargetBlocksText = GoalBox("TargetBlocks", goal.transform, out gp.TargetBlocks);
		// The colours goal keeps only its box; its text is set here and not stored on the popup.
		GoalBox("TargetColors", goal.transform, out gp.TargetColors).text = "COLLECT THE COLOURS";
		gp.TargetSugarText = GoalBox("TargetSugar", goal.transform, out gp.TargetSugar);
		gp.TargetStoneText = GoalBox("TargetStone", goal.transform, out gp.TargetStone);
		gp.TargetBranchText = GoalBox("TargetBranch", goal.transform, out gp.TargetBranch);
		Ui.Button("ButtonPlay", goal.transform, () => UIServerNix.main.ShowPage("GameUI"), "PLAY");

		GameObject shuffle = Hidden("Shuffle", c.transform);
		shuffle.AddComponent<DialogMessagePopup>().text = Ui.Text("Text", shuffle.transform);

		GameObject over = Hidden("GameOver", c.transform);
		Ui.Text("Text", over.transform, "GAME OVER");
		Ui.Button("ButtonClose", over.transform, () => GameManager.Instance.showLosePopup(true), "X");

		GameObject win = Hidden("YouWin", c.transform);
		Ui.Text("Text", win.transform, "LEVEL COMPLETE");
		WinPopup wp = win.AddComponent<WinPopup>();
		wp.Star1 = Star("Star1", win.transform);
		wp.Star2 = Star("Star2", win.transform);
		wp.Star3 = Star("Star3", win.transform);
		Ui.Button("ButtonNext", win.transform, () => GameManager.Instance.NextLevel(), "NEXT");
		Ui.Button("ButtonMap", win.transform, () => GameManager.Instance.GoToMap(), "MAP");

		GameObject lose = Hidden("YouLose", c.transform);
		Ui.Text("Text", lose.transform, "LEVEL FAILED");
		LoseLivesManager ll = lose.AddComponent<LoseLivesManager>();
		GameObject hearts = Ui.Rect("Lives", lose.transform);
		// Five life slots, each a background image holding a heart image with a GEAnim; the array
		// index matches the name suffix, so lifes[2] is "Life2".
		ll.lifes = new LifeInLosePopup[5];
		for (int i = 0; i < 5; i++) {
			Image back = Ui.Image("Life" + i, hearts.transform);
			LifeInLosePopup l = back.gameObject.AddComponent<LifeInLosePopup>();
			l.BackHeart = back;
			l.Heart = Ui.Image("Heart", back.transform);
			l.geAnim = l.Heart.gameObject.AddComponent<GEAnim>();
			ll.lifes[i] = l;
		}
		ll.counter = (RectTransform)Ui.Text("Counter", lose.transform).transform;
		ll.replayButton = Ui.Button("ButtonReplay", lose.transform, null, "REPLAY").gameObject;
		ll.replayButton.AddComponent<ReplayButtonInYouLose>();
		ll.AddMoreLifeButton = Ui.Button("ButtonMoreLife", lose.transform, () => GameManager.Instance.MoreLife(), "+");
		Ui.Button("ButtonMap", lose.transform, () => GameManager.Instance.GoToMap(), "MAP");

		// PausePopup also adds GamePauseObject to the GameUI panel; the restart and map buttons
		// then go into the pause panel it returns.
		GameObject pause = PausePopup(c.transform, game);
		Button restart = Ui.Button("ButtonRestart", pause.transform, null, "RESTART");
		RestartButton rb = restart.gameObject.AddComponent<RestartButton>();
		rb.imgNormal = Art("Restart");
		rb.imgOff = Art("RestartOff");
		Ui.Button("ButtonMap", pause.transform, () => GameManager.Instance.GoToMap(), "MAP");
		DialogMessage(c.transform);
		TutorialPopup(c.transform);
		// Each entry names a page and, after the colon, the panels it shows. Those panel names
		// must match the panels made above, as Pause showing "PausePopup", which PausePopup built.
		UIServerNix s = Ui.Pages(c, "GameUI", "GameUI:GameUI", "Goal:GameUI,Goal", "Shuffle:Shuffle", "GameOver:GameUI,GameOver",
			"YouWin:GameUI,YouWin", "YouLose:GameUI,YouLose", "Pause:PausePopup",
			"DialogMessage:DialogMessagePopup,?GameUI,?YouLose", "TutorialPopup:TutorialPopup");
		// The order matters here. Backgrounds moves its image to sibling index 0 so it draws
		// behind the pages. AdsAndBars reads the pages Ui.Pages just set up and the
		// "GameUI/TopBar" path, then appends "BottomAutoPromo" to the Pause, YouWin and YouLose
		// pages, so it has to run after the page table.
		Backgrounds(c.transform);
		GameEconomy(c);
		AdsAndBars(c.transform);
		FacebookShop(c.transform);
	}

	/// <summary>
	/// One of the goal page's boxes (shown for the level's goal and limit) with its text.
	/// </summary>
	static Text GoalBox(string name, Transform goal, out GameObject box)
	{
		// The box is a plain rect under the goal panel, and its text is a child named "Text".
		box = Ui.Rect(name, goal);
		return Ui.Text("Text", box.transform);
	}

	static Image Star(string name, Transform parent)
	{
		Image i = Ui.Image(name, parent);
		// Each star starts on the "Star" art and carries a GEAnim.
		i.sprite = Art("Star");
		i.gameObject.AddComponent<GEAnim>();
		return i;
	}

	/// <summary>
	/// A prefab with a blank sprite and the given components.
	/// </summary>
	static GameObject Piece(string name, params Type[] comps)
	{
		// Components are added in the order given, after the SpriteRenderer and its blank sprite;
		// for example, Piece("BombDrop", typeof(BombDrop)) yields SpriteRenderer, then BombDrop.
		GameObject p = EngineHost.Prefab(name);
		p.AddComponent<SpriteRenderer>().sprite = Ui.Blank;
		foreach (Type t in comps) p.AddComponent(t);
		return p;
	}

	/// <summary>
	/// The engine type's own subclass (MatchBlock for Block under Match) or the base class.
	/// </summary>
	static Type Kind(string prefix, string name)
	{
		// Looks up prefix plus name in the assembly that holds SessionAssistant and falls back to
		// the bare name when Assembly.GetType finds nothing. For example, Kind("SameGame", "Slot")
		// gives SameGameSlot if that type exists, else Slot; if neither exists, the result is
		// null.
		return typeof(SessionAssistant).Assembly.GetType(prefix + name) ?? typeof(SessionAssistant).Assembly.GetType(name);
	}

	/// <summary>
	/// The content prefabs of one engine type, made once: the slot, chips and bombs of every colour,
	/// sugar, stone, blocks, jelly, wall, teleports and effects.
	/// </summary>
	static List<GameObject> Content(GameTypeManager.GameEngineType type)
	{
		List<GameObject> l;
		// A destroyed Unity object compares equal to null, so a single lost prefab makes the whole
		// list rebuild instead of handing out a dead entry.
		if (contents.TryGetValue(type, out l) && l.TrueForAll(p => p != null)) return l;
		bool slide = type == GameTypeManager.GameEngineType.Slide, link = type == GameTypeManager.GameEngineType.Link;
		// k names the slot and board pieces, while cp names the chips. Same uses "SameGame" for
		// its slot and blocks but "Match" chips, Link uses "Match" for both, and Slide uses
		// "Slide" for both.
		string k = slide ? "Slide" : type == GameTypeManager.GameEngineType.Same ? "SameGame" : "Match", cp = slide ? "Slide" : "Match";
		// Link's chip component is always LinkChip; the other engines look up SlideChip or
		// MatchChip and fall back to Chip.
		Type chip = link ? typeof(LinkChip) : Kind(cp, "Chip");
		// Slide and Link chips are built at 0.7 size, the others at full size.
		float scale = slide || link ? 0.7f : 1f;
		l = new List<GameObject>();
		GameObject slot = EngineHost.Prefab("Slot");
		slot.AddComponent(Kind(k, "Slot"));
		slot.AddComponent(Kind(k, "SlotForChip"));
		slot.AddComponent(Kind(k, "SlotGravity"));
		// The slot comes first, followed by the per-colour chips in the order of colours.
		l.Add(slot);
		foreach (string colour in colours) {
			l.Add(Chip("SimpleChip" + colour, scale, chip, Kind(cp, "SimpleChip")));
			l.Add(Chip("SimpleBomb" + colour, scale, chip, Kind(cp, "SimpleBomb")));
			l.Add(Chip("CrossBomb" + colour, scale, chip, Kind(cp, "CrossBomb")));
			l.Add(Chip("ColorBomb" + colour, scale, chip, Kind(cp, "ColorBomb")));
			// Only Link adds the two line bombs per colour. The list therefore holds 39 prefabs
			// for the other engines (1 slot, 24 coloured chips, 2 special chips, 6 board pieces, 3
			// teleports, lightning, score bubble, stone crush) and 51 for Link.
			if (!link) continue;
			l.Add(Chip("HorizontalBomb" + colour, scale, chip, typeof(HorizontalBomb)));
			l.Add(Chip("VerticalBomb" + colour, scale, chip, typeof(HorizontalBomb)));
		}
		l.Add(Chip("SugarChip", scale, chip, Kind(cp, "SugarChip")));
		l.Add(Chip("StoneChip", scale, chip, Kind(cp, "StoneChip")));
		foreach (string b in new[] { "Block", "UnbreakableBlock", "Branch", "Weed", "Jelly", "Wall" }) l.Add(Piece(b, Kind(k, b)));
		// Teleports are blank sprites with no extra component.
		foreach (string t in new[] { "Teleport", "TeleportTop", "TeleportBottom" }) l.Add(Piece(t));
		// Lightning always takes the "Match" prefix, whatever the engine.
		l.Add(Piece("Lightning", Kind("Match", "Lightning")));
		GameObject bubble = EngineHost.Prefab("ScoreBubble");
		Ui.Text("Text", bubble.transform);
		// The bubble is given the static Chip.colors array itself, not a copy.
		bubble.AddComponent<MatchScoreBubble>().colors = global::Chip.colors;
		l.Add(bubble);
		GameObject crush = EngineHost.Prefab("StoneCrush");
		ParticleSystem ps = crush.AddComponent<ParticleSystem>();
		// Both duration and start lifetime are 0.3 seconds, and with looping off the effect plays
		// once.
		ps.duration = ps.startLifetime = 0.3f;
		ps.loop = false;
		crush.AddComponent<MatchParticleEffect>().sortingLayer = "Default";
		l.Add(crush);
		// Stored under the type, replacing any earlier list that held a destroyed prefab.
		contents[type] = l;
		return l;
	}

	/// <summary>
	/// A chip prefab: the engine's chip and piece components, a blank sprite, a collider for touches,
	/// the animations its code plays, and its animation-event child.
	/// </summary>
	static GameObject Chip(string name, float scale, Type chip, Type piece)
	{
		GameObject p = Piece(name);
		// The scale shrinks the whole chip, including its "Anim" child.
		p.transform.localScale = Vector3.one * scale;
		Ui.Obj("Anim", p.transform).AddComponent(Kind("Match", "ChipAnimationEvent"));
		// Dividing by the scale keeps the touch area 0.7 world units wide at any scale. At 0.7 the
		// local size is 1 by 1, which the scale brings back to 0.7; at 1 it stays 0.7.
		p.AddComponent<BoxCollider2D>().size = new Vector2(0.7f / scale, 0.7f / scale);
		Animation an = p.AddComponent<Animation>();
		foreach (string clip in new[] { "Minimizing", "Flashing", "SugarJump", "HorizontalBump" })
			an.AddClip(new AnimationClip { name = clip, length = 0.2f }, clip);
		// The colour id the inspector holds on each prefab (Link's bombs keep it).
		((global::Chip)p.AddComponent(chip)).id = Array.FindIndex(colours, c => name.EndsWith(c));
		// The piece component is added after the chip component, whose id is already set.
		p.AddComponent(piece);
		return p;
	}
}
