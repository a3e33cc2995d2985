using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the mouse each frame. Match: press a chip and move onto a neighbour to swap. Same: tap a
/// group. Link: draw through touching chips of one colour and release. Slide overrides
/// DecktopUpdate.
/// </summary>
public class ControlAssistant : MonoBehaviour {

	public static ControlAssistant main;

	public Chip pressedChip;
	public Camera controlCamera;
	public RaycastHit2D hit;
	public Vector3 pressPoint;
	public bool waitingForShuffle;
	public bool waitingforbonustap;

	protected virtual void Awake () {
		main = this;
	}

	void Update () {
		if (!controlCamera) controlCamera = Camera.main;
		if (!SessionAssistant.main || (GameManager.Instance != null && !GameManager.Instance.canMoveChip)) return;
		if (waitingForShuffle || waitingforbonustap) return;
		DecktopUpdate();
	}

	public Chip GetChipFromTouch () {
		if (!controlCamera) controlCamera = Camera.main;
		Vector2 wp = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
		hit = Physics2D.Raycast(wp, Vector2.zero);
		return hit.transform ? hit.transform.GetComponent<Chip>() : null;
	}

	Vector3 WorldPoint (Vector3 screen) {
		return controlCamera.ScreenPointToRay(screen).origin;
	}

	protected virtual void DecktopUpdate () {
		SessionAssistant session = SessionAssistant.main;
		if (session.isBurningEndLevel) return;
		if (GameTypeManager.Instance.isLinkGame()) {
			LinkUpdate();
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			Chip c = GetChipFromTouch();
			pressPoint = Input.mousePosition;
			if (session is SameGameSessionAssistant) {
				if (c && session.CanIWait()) SameTap(c);
				return;
			}
			pressedChip = c;
		}
		if (pressedChip && Input.GetMouseButton(0)) {
			Vector3 d = WorldPoint(Input.mousePosition) - WorldPoint(pressPoint);
			if (d.magnitude > FieldAssistant.main.cellSize * 0.5f) {
				Slide(Mathf.Abs(d.x) > Mathf.Abs(d.y) ? (d.x > 0 ? Side.Right : Side.Left) : (d.y > 0 ? Side.Top : Side.Bottom));
				pressedChip = null;
			}
		}
		if (Input.GetMouseButtonUp(0)) pressedChip = null;
	}

	/// <summary>
	/// Swaps the pressed chip with its neighbour on that side (only the tutorial's swap while one
	/// is shown).
	/// </summary>
	protected virtual void Slide (Side side) {
		if (!pressedChip || !pressedChip.parentSlot) return;
		Slot a = pressedChip.parentSlot.slot;
		Slot b = FieldAssistant.main.GetNearSlot(a.x, a.y, side);
		if (!b || !b.GetChip()) return;
		SessionAssistant.Move t = SessionAssistant.main.tutorialMove;
		if (t != null && !((a.x == t.fromX && a.y == t.fromY && b.x == t.toX && b.y == t.toY) || (b.x == t.fromX && b.y == t.fromY && a.x == t.toX && a.y == t.toY))) return;
		AnimationAssistant.main.SwapTwoItem(pressedChip, b.GetChip());
	}

	/// <summary>
	/// Same: a group of two or more clears and spends a move; a lone chip does nothing.
	/// </summary>
	void SameTap (Chip c) {
		SameGameSessionAssistant same = SameGameSessionAssistant.mainSame;
		if (!c.parentSlot || (same.tutorialSameMove != null && !same.tutorialSameMove.flashed.Contains(c))) return;
		SameGameSessionAssistant.SameGameMove m = new SameGameSessionAssistant.SameGameMove(c.parentSlot.slot.x, c.parentSlot.slot.y);
		if (!m.valid) return;
		same.EventCounter();
		same.swapEvent++;
		same.movesCount--;
		m.apply();
		if (same.tutorialSameMove != null) StopMatchTutorial();
	}

	/// <summary>
	/// Link: the chain grows through free neighbours (eight directions) of the last chip's colour
	/// and shrinks when the pointer goes back.
	/// </summary>
	void LinkUpdate () {
		var sel = PRIBETEC.VALUESMANAGER.Instance.SelectedChips;
		if (Input.GetMouseButtonDown(0)) {
			LinkChip c = GetChipFromTouch() as LinkChip;
			if (c && c.id >= 0 && c.parentSlot && SessionAssistant.main.CanIWait()) {
				sel.Clear();
				c.Select();
				sel.Add(c);
				pressedChip = c;
			}
		} else if (pressedChip && Input.GetMouseButton(0)) {
			LinkChip c = GetChipFromTouch() as LinkChip;
			LinkChip last = sel[sel.Count - 1] as LinkChip;
			if (c && c != last && c.parentSlot) {
				if (sel.Count > 1 && c == sel[sel.Count - 2]) {
					last.Deselect();
					sel.RemoveAt(sel.Count - 1);
				} else if (!sel.Contains(c) && c.id == last.id && (!c.parentSlot.slot.GetBlock() || c.parentSlot.slot.GetBlock() is Branch) && Touching(c, last)) {
					c.Select();
					sel.Add(c);
				}
			}
		}
		if (pressedChip && Input.GetMouseButtonUp(0)) {
			pressedChip = null;
			List<LinkChip> chain = new List<LinkChip>();
			foreach (var c in sel) chain.Add(c as LinkChip);
			PlayLink(chain);
		}
	}

	static bool Touching (Chip a, Chip b) {
		Slot sa = a.parentSlot.slot, sb = b.parentSlot.slot;
		return Mathf.Max(Mathf.Abs(sa.x - sb.x), Mathf.Abs(sa.y - sb.y)) == 1;
	}

	/// <summary>
	/// Link: a chain of three or more scores along its path, dies and spends a move; a shorter one
	/// is let go. Line bombs drawn through pass to the last chip, which becomes a super bomb; a
	/// long chain leaves a bomb on its last cell.
	/// </summary>
	public void PlayLink (List<LinkChip> chain) {
		SessionAssistant session = SessionAssistant.main;
		PRIBETEC.VALUESMANAGER vm = PRIBETEC.VALUESMANAGER.Instance;
		vm.SelectedChips.Clear();
		if (chain.Count < 3) {
			foreach (LinkChip c in chain) if (c) c.Deselect();
			return;
		}
		session.EventCounter();
		session.movesCount--;
		session.swapEvent++;
		LinkChip last = chain[chain.Count - 1];
		Slot ls = last.parentSlot.slot;
		int nh = 0, nv = 0;
		foreach (LinkChip c in chain) {
			HorizontalBomb hb = c.GetComponent<HorizontalBomb>();
			if (!hb || c == last) continue;
			if (c.name.StartsWith("Vertical")) nv++;
			else nh++;
			hb.PassTheBomb();
		}
		vm.SuperBombDestroyChip.Clear();
		vm.SuperBombDestroyBlock.Clear();
		vm.SuperBombDestroyJelly.Clear();
		if (nh + nv > 0) {
			last.SetSuperBomb(nv, nh, 0, false);
			for (int x = 0; x < FieldAssistant.main.field.width; x++)
				for (int y = 0; y < FieldAssistant.main.field.height; y++) {
					Slot s = FieldAssistant.main.GetSlot(x, y);
					if (!s || !((nh > 0 && y == ls.y) || (nv > 0 && x == ls.x))) continue;
					if (s.GetChip() && !chain.Contains(s.GetChip() as LinkChip)) vm.SuperBombDestroyChip.Add(s.GetChip());
					vm.SuperBombDestroyBlock.Add(s);
					vm.SuperBombDestroyJelly.Add(s);
				}
		}
		bool bomb = nh + nv == 0 && chain.Count >= 6 && last.chipType == "SimpleChip" && !ls.GetBlock();
		for (int i = 0; i < chain.Count; i++) {
			LinkChip c = chain[i];
			Slot s = c.parentSlot.slot;
			c.SetLinkScore(i);
			FieldAssistant.main.JellyCrush(s.x, s.y);
			FieldAssistant.main.BlockCrush(s.x, s.y, true);
			if (c != last || !bomb) c.DestroyChip();
		}
		if (bomb) {
			session.countOfEachTargetCount[last.id]--;
			FieldAssistant.main.AddPowerup(ls.x, ls.y, chain.Count >= 10 ? Powerup.ColorBomb : chain.Count >= 8 ? Powerup.CrossBomb : Powerup.SimpleBomb);
		}
	}

	/// <summary>
	/// Ends the tutorial step on screen.
	/// </summary>
	public virtual void StopMatchTutorial () {
		if (SessionAssistant.main is SameGameSessionAssistant) SameGameSessionAssistant.mainSame.tutorialSameMove = null;
		SessionAssistant.main.UnblockAll();
		TutorialManager.Instance.tutoHand.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the next tutorial move of Same (Match's goes straight from GoalPopup).
	/// </summary>
	public virtual void nextTutoStep () {
		if (SessionAssistant.main.isPlaying) SameGameSessionAssistant.mainSame.BlockAllButMove(SameGameSessionAssistant.mainSame.GetTutorialMoveSame());
	}
}
