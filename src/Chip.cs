using UnityEngine;
using System.Collections;

/// <summary>
/// A piece on the board. It is a child of its slot and slides to the slot's centre; the piece's
/// own component (SimpleChip, a bomb, ...) answers the "DestroyChipFunction" message.
/// </summary>
public class Chip : MonoBehaviour {

	public static Color[] colors = {
		new Color(1f, 0.25f, 0.25f), new Color(0.3f, 0.85f, 0.3f), new Color(0.3f, 0.5f, 1f),
		new Color(1f, 0.9f, 0.2f), new Color(0.7f, 0.35f, 0.9f), new Color(1f, 0.6f, 0.2f), Color.white
	};

	public int id;
	public string chipType = "None";
	public SlotForChip parentSlot;
	public bool move;
	public bool waitNextForBounce;
	public bool destroyable = true;
	public bool destroing;
	public bool selected;
	public bool BombC;
	public int BombH, BombS, BombV;
	public Vector3 impulse;

	float velocity;
	float bounce;
	bool holding;
	Vector3 bounceScale;

	protected virtual void Awake () {
	}

	/// <summary>
	/// Moves the chip to its slot's centre, counting itself in SessionAssistant.gravity meanwhile.
	/// </summary>
	protected virtual void Update () {
		if (impulse != Vector3.zero) {
			transform.position += impulse * Time.deltaTime;
			impulse = Vector3.MoveTowards(impulse, Vector3.zero, Time.deltaTime * 30f);
		}
		if (bounce > 0) {
			bounce -= Time.deltaTime;
			transform.localScale = bounceScale * (1f + 0.15f * Mathf.Sin(Mathf.Clamp01(bounce / 0.2f) * Mathf.PI));
			if (bounce <= 0) transform.localScale = bounceScale;
		}
		if (!parentSlot) return;
		Vector3 lp = transform.localPosition;
		if (lp != Vector3.zero) {
			if (!move) {
				move = true;
				velocity = 3f;
				SessionAssistant.main.gravity++;
			}
			velocity = Mathf.Min(velocity + Time.deltaTime * 40f, 16f);
			transform.localPosition = Vector3.MoveTowards(lp, Vector3.zero, velocity * Time.deltaTime);
		} else if (move) {
			move = false;
			SessionAssistant.main.gravity--;
			if (SessionAssistant.main.canPlayBounce && !waitNextForBounce && bounce <= 0) {
				bounceScale = transform.localScale;
				bounce = 0.2f;
			}
		}
	}

	protected virtual void OnDestroy () {
		StopMoving();
		Hold(false);
	}

	/// <summary>
	/// Counts the chip in SessionAssistant.matching while it is dying, so nothing falls meanwhile.
	/// </summary>
	public void Hold (bool on) {
		if (on == holding || !SessionAssistant.main) return;
		holding = on;
		SessionAssistant.main.matching += on ? 1 : -1;
	}

	void StopMoving () {
		if (!move) return;
		move = false;
		if (SessionAssistant.main) SessionAssistant.main.gravity--;
	}

	public bool isBounceAnimPlaying () {
		return bounce > 0;
	}

	public IEnumerator stopwaitforbounce () {
		yield return new WaitForSeconds(0.3f);
		waitNextForBounce = false;
	}

	/// <summary>
	/// A chip under a block crushes the block instead; otherwise the chip's own component runs
	/// DestroyChipFunction.
	/// </summary>
	public virtual void DestroyChip () {
		if (!destroyable || destroing) return;
		if (parentSlot && parentSlot.slot.GetBlock()) {
			parentSlot.slot.GetBlock().BlockCrush();
			return;
		}
		destroing = true;
		int[] counts = SessionAssistant.main.countOfEachTargetCount;
		if (id >= 0 && id < counts.Length) counts[id]--;
		SendMessage("DestroyChipFunction", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Adds s * scoreC points and shows them in a bubble.
	/// </summary>
	public void SetScore (float s) {
		int points = Mathf.RoundToInt(s * SessionAssistant.scoreC);
		if (points <= 0) return;
		SessionAssistant.main.score += points;
		ScoreBubble.Bubbling(points, transform, id);
	}

	/// <summary>
	/// Leaves the slot, which becomes free for falling chips.
	/// </summary>
	public void ParentRemove () {
		StopMoving();
		if (!parentSlot) return;
		if (parentSlot.chip == this) parentSlot.chip = null;
		if (FieldAssistant.main.field != null && parentSlot.slot) FieldAssistant.main.field.chips[parentSlot.slot.x, parentSlot.slot.y] = -1;
		parentSlot = null;
	}

	public virtual void Flashing (int eventCount) {
		StartCoroutine(FlashingUntil(eventCount));
	}

	/// <summary>
	/// Pulses the chip's scale until the next session event.
	/// </summary>
	protected virtual IEnumerator FlashingUntil (int eventCount) {
		Vector3 s0 = transform.localScale;
		float t = 0;
		while (this && !destroing && eventCount == SessionAssistant.main.eventCount) {
			t += Time.deltaTime;
			transform.localScale = s0 * (1f + 0.12f * Mathf.Sin(t * 10f));
			yield return 0;
		}
		if (this) transform.localScale = s0;
	}

	public virtual void Select () {
		selected = true;
	}

	public virtual bool isSelected () {
		return selected;
	}

	public virtual void Deselect () {
		selected = false;
	}

	public virtual void SetSuperBomb (int nbV, int nbH, int nbS, bool color) {
		BombV = nbV;
		BombH = nbH;
		BombS = nbS;
		BombC = color;
	}

	public virtual IEnumerator BoomDatSuperBomb () {
		yield break;
	}

	public virtual void stopAnimSugar () {
	}

	/// <summary>
	/// A bomb's hit on the cell (x, y).
	/// </summary>
	public void KillCell (int x, int y) {
		ChipMustDie(x, y);
	}

	protected virtual void ChipMustDie (int x, int y) {
		Slot slot = FieldAssistant.main.GetSlot(x, y);
		if (!slot) return;
		Chip c = slot.GetChip();
		if (c && !c.destroing) {
			c.SetScore(1);
			c.DestroyChip();
		}
		FieldAssistant.main.BlockCrush(x, y, false);
		FieldAssistant.main.JellyCrush(x, y);
	}
}
