using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Builds the board of LevelProfile.main from ContentAssistant items and answers questions about
/// its slots. Cell codes: a first character for the chip ('.' random, '1'-'6' a colour, 's' sugar,
/// 'o' stone, 'b' simple bomb, 'x' cross bomb, 'c' colour bomb, '-' none; "#" alone is no slot),
/// then marks: B1-B3 block, U unbreakable block, R branch, W weed, J1-J2 jelly, L wall below,
/// T&lt;id&gt; teleport to that slot id.
/// </summary>
public class FieldAssistant : MonoBehaviour {

	public static FieldAssistant main;

	/// <summary>
	/// Board size and the colour id in each cell (-1 for none).
	/// </summary>
	public class Field {
		public int width;
		public int height;
		public int chipCount;
		public int[,] chips;
	}

	public Field field;
	public string[] chipTypes = {"Red", "Green", "Blue", "Yellow", "Purple", "Orange"};
	public float cellSize = 0.7f;

	Slot[,] slots;
	GameObject fieldRoot;

	protected virtual void Awake () {
		main = this;
	}

	public void CreateField () {
		LevelProfile lp = LevelProfile.main;
		if (fieldRoot) Destroy(fieldRoot);
		fieldRoot = new GameObject("Field");
		field = new Field();
		field.width = lp.width;
		field.height = lp.height;
		field.chipCount = lp.chipCount;
		field.chips = new int[lp.width, lp.height];
		slots = new Slot[lp.width, lp.height];
		SessionAssistant sa = SessionAssistant.main;
		sa.jelliesLeft = sa.blocksLeft = sa.branchesLeft = 0;
		for (int x = 0; x < lp.width; x++)
			for (int y = 0; y < lp.height; y++) {
				field.chips[x, y] = -1;
				if (lp.cells[x, y] == "#") continue;
				GameObject o = ContentAssistant.main.GetItem("Slot");
				o.name = "Slot_" + x + "x" + y;
				o.transform.parent = fieldRoot.transform;
				o.transform.position = SlotPosition(x, y);
				Slot s = o.GetComponent<Slot>();
				s.x = x;
				s.y = y;
				slots[x, y] = s;
			}
		string prefix = "Slot";
		foreach (Slot s in slots) if (s) prefix = s.GetType().Name;
		prefix = prefix.Substring(0, prefix.Length - 4);
		List<int2> targets = new List<int2>();
		for (int x = 0; x < lp.width; x++)
			for (int y = 0; y < lp.height; y++) {
				string code = lp.cells[x, y];
				int t = code.IndexOf('T');
				if (slots[x, y] && t >= 0) {
					SlotTeleport tp = (SlotTeleport) slots[x, y].gameObject.AddComponent(EngineType(prefix, "SlotTeleport"));
					tp.targetID = Number(code, t, 0);
					int2 p = SlotTeleport.ConvertIDtoPosition(tp.targetID);
					targets.Add(p);
					slots[p.x, p.y].teleportTarget = true;
				}
			}
		for (int y = 0; y < lp.height; y++)
			for (int x = 0; x < lp.width; x++) {
				Slot s = slots[x, y];
				if (!s) continue;
				string code = lp.cells[x, y];
				if (!GetSlot(x, y + 1) && !targets.Contains(new int2(x, y))) s.gameObject.AddComponent(EngineType(prefix, "SlotGenerator"));
				for (int i = 1; i < code.Length; i++) {
					switch (code[i]) {
					case 'B': AddBlock(s, "Block", Number(code, i, 1)); break;
					case 'U': AddBlock(s, "UnbreakableBlock", 1); break;
					case 'R': AddBlock(s, "Branch", 1); break;
					case 'W': AddBlock(s, "Weed", 1); break;
					case 'J':
						Jelly j = AddPiece(s, "Jelly").GetComponent<Jelly>();
						j.slot = s;
						j.level = Number(code, i, 1);
						s.jelly = j;
						sa.jelliesLeft++;
						break;
					case 'L':
						GameObject w = AddPiece(s, "Wall");
						w.transform.localPosition = Vector3.down * cellSize * 0.5f;
						s.wall = w.GetComponent<Wall>();
						s.wall.slot = s;
						break;
					}
				}
				Vector3 pos = s.transform.position;
				char c = code[0];
				if (c == '.') GetNewSimpleChip(x, y, pos, RandomColorWithoutMatch(x, y));
				else if (c >= '1' && c <= '6') GetNewSimpleChip(x, y, pos, c - '1');
				else if (c == 's') GetNewSugarChip(x, y, pos);
				else if (c == 'o') GetNewStone(x, y, pos);
				else if (c == 'b') GetNewBomb(x, y, pos, RandomColorWithoutMatch(x, y));
				else if (c == 'x') GetNewCrossBomb(x, y, pos, RandomColorWithoutMatch(x, y));
				else if (c == 'c') GetNewColorBomb(x, y, pos, RandomColorWithoutMatch(x, y));
			}
	}

	static Type EngineType (string prefix, string name) {
		return Type.GetType(prefix + name) ?? Type.GetType(name);
	}

	/// <summary>
	/// The number after code[i], or def when there is none.
	/// </summary>
	static int Number (string code, int i, int def) {
		int n = 0, k = i + 1;
		while (k < code.Length && char.IsDigit(code[k])) n = n * 10 + code[k++] - '0';
		return k > i + 1 ? n : def;
	}

	public Vector3 SlotPosition (int x, int y) {
		return new Vector3((x - (field.width - 1) / 2f) * cellSize, (y - (field.height - 1) / 2f) * cellSize, 0);
	}

	GameObject AddPiece (Slot s, string name) {
		GameObject o = ContentAssistant.main.GetItem(name);
		o.transform.parent = s.transform;
		o.transform.localPosition = Vector3.zero;
		return o;
	}

	/// <summary>
	/// Covers the slot with the named block ("Block", "UnbreakableBlock", "Branch" or "Weed").
	/// </summary>
	public BlockInterface AddBlock (Slot s, string name, int level) {
		BlockInterface b = AddPiece(s, name).GetComponent<BlockInterface>();
		b.slot = s;
		s.block = b;
		if (b is Block) {
			((Block) b).level = level;
			SessionAssistant.main.blocksLeft++;
		}
		if (b is Branch) SessionAssistant.main.branchesLeft++;
		if (b is UnbreakableBlock) ((UnbreakableBlock) b).Initialize();
		return b;
	}

	public int RandomColor () {
		return SessionAssistant.main.colorMask[Random.Range(0, field.chipCount)];
	}

	/// <summary>
	/// A colour that makes no line of three with the chips already left of and below (x, y).
	/// </summary>
	int RandomColorWithoutMatch (int x, int y) {
		for (int i = 0; i < 20; i++) {
			int id = RandomColor();
			bool h = x > 1 && field.chips[x - 1, y] == id && field.chips[x - 2, y] == id;
			bool v = y > 1 && field.chips[x, y - 1] == id && field.chips[x, y - 2] == id;
			if (!h && !v) return id;
		}
		return RandomColor();
	}

	public Slot GetSlot (int x, int y) {
		if (slots == null || x < 0 || y < 0 || x >= field.width || y >= field.height) return null;
		return slots[x, y];
	}

	public Slot GetNearSlot (int x, int y, Side side) {
		return GetSlot(x + Utils.SideOffsetX(side), y + Utils.SideOffsetY(side));
	}

	Chip NewChip (string item, int x, int y, Vector3 position, int id) {
		GameObject o = ContentAssistant.main.GetItem(item);
		o.transform.position = position;
		Chip c = o.GetComponent<Chip>();
		c.id = id;
		GetSlot(x, y).SetChip(c);
		return c;
	}

	public Chip GetNewSimpleChip (int x, int y, Vector3 position, int id) {
		return NewChip("SimpleChip" + chipTypes[id], x, y, position, id);
	}

	public Chip GetNewSugarChip (int x, int y, Vector3 position) {
		return NewChip("SugarChip", x, y, position, -1);
	}

	public Chip GetNewStone (int x, int y, Vector3 position) {
		return NewChip("StoneChip", x, y, position, -1);
	}

	public virtual Chip GetNewBomb (int x, int y, Vector3 position, int id) {
		return NewChip("SimpleBomb" + chipTypes[id], x, y, position, id);
	}

	public virtual Chip GetNewCrossBomb (int x, int y, Vector3 position, int id) {
		AudioAssistant.Shot("CreateCrossBomb");
		return NewChip("CrossBomb" + chipTypes[id], x, y, position, id);
	}

	public virtual Chip GetNewColorBomb (int x, int y, Vector3 position, int id) {
		return NewChip("ColorBomb" + chipTypes[id], x, y, position, id);
	}

	/// <summary>
	/// Replaces the chip at (x, y) with the power-up, keeping its colour.
	/// </summary>
	public virtual Chip AddPowerup (int x, int y, Powerup p) {
		Slot s = GetSlot(x, y);
		Chip ch = s.GetChip();
		int id = ch && ch.id >= 0 ? ch.id : RandomColor();
		if (ch) {
			ch.ParentRemove();
			Destroy(ch.gameObject);
		}
		Vector3 pos = s.transform.position;
		switch (p) {
		case Powerup.SimpleBomb: return GetNewBomb(x, y, pos, id);
		case Powerup.CrossBomb: return GetNewCrossBomb(x, y, pos, id);
		default: return GetNewColorBomb(x, y, pos, id);
		}
	}

	/// <summary>
	/// Puts the power-up on a random plain chip that is free and not dying.
	/// </summary>
	public virtual void AddPowerup (Powerup p) {
		List<Chip> chips = new List<Chip>();
		foreach (SimpleChip sc in FindObjectsOfType<SimpleChip>())
			if (sc.chip.parentSlot && !sc.chip.destroing && !sc.matching && !sc.chip.parentSlot.slot.GetBlock()) chips.Add(sc.chip);
		if (chips.Count == 0) return;
		Slot s = chips[Random.Range(0, chips.Count)].parentSlot.slot;
		AddPowerup(s.x, s.y, p);
	}

	/// <summary>
	/// As AddPowerup(p); with lightning a flash marks the new bomb.
	/// </summary>
	public void AddPowerup (Powerup p, bool lightning) {
		AddPowerup(p);
		if (lightning) AudioAssistant.Shot("CreateCrossBomb");
	}

	/// <summary>
	/// Replaces plain chips whose colour is beyond the level's chip count.
	/// </summary>
	public virtual void RemoveChipsAboveChipCount () {
		for (int x = 0; x < field.width; x++)
			for (int y = 0; y < field.height; y++) {
				Slot s = GetSlot(x, y);
				Chip ch = s ? s.GetChip() : null;
				if (!ch || ch.chipType != "SimpleChip" || ch.id < 0 || Array.IndexOf(SessionAssistant.main.colorMask, ch.id) < field.chipCount) continue;
				ch.ParentRemove();
				Destroy(ch.gameObject);
				GetNewSimpleChip(x, y, s.transform.position, RandomColor());
			}
	}

	/// <summary>
	/// Makes a move possible when the board has none; false when this engine cannot.
	/// </summary>
	public virtual bool ForceComboOnField () {
		return false;
	}

	/// <summary>
	/// Crushes the block on (x, y); with radius also the blocks and stones beside it that a match
	/// can crush.
	/// </summary>
	public void BlockCrush (int x, int y, bool radius) {
		Slot s = GetSlot(x, y);
		if (s && s.GetBlock()) s.GetBlock().BlockCrush();
		if (!radius) return;
		foreach (Side side in Utils.straightSides) {
			Slot n = GetNearSlot(x, y, side);
			if (!n) continue;
			if (n.GetBlock() && n.GetBlock().CanBeCrushedByNearSlot()) n.GetBlock().BlockCrush();
			else if (n.IsChipWithStone()) n.GetChip().DestroyChip();
		}
	}

	public void JellyCrush (int x, int y) {
		Slot s = GetSlot(x, y);
		if (s && s.GetJelly()) s.GetJelly().JellyCrush();
	}

	public bool IsThisAStone (int x, int y) {
		Slot s = GetSlot(x, y);
		return s && s.IsChipWithStone();
	}
}
