using UnityEngine;
using System.Collections;

/// <summary>
/// Turns bombsCount random simple chips into simple bombs and spends one "freebombs".
/// </summary>
public class BoosterFreeBombs : MonoBehaviour {

	/// <summary>
	/// Static, so a second press anywhere waits until the bombs are placed; cleared when the booster
	/// goes (its wait stops with it).
	/// </summary>
	public static bool busy = false;
	public int bombsCount = 3;

	public virtual void BoosterActivate() {
		if (busy) return;
		this.StartCoroutine(CreatingBombs());
	}

	void OnDisable() {
		busy = false;
	}

	protected virtual IEnumerator CreatingBombs() {
		busy = true;
		yield return this.StartCoroutine(Utils.WaitFor(() => SessionAssistant.main.CanIWait(), 0.1f));
		for (int i = 0; i < bombsCount; i++) {
			FieldAssistant.main.AddPowerup(Powerup.SimpleBomb);
			yield return new WaitForSeconds(0.1f);
		}
		SessionAssistant.main.EventCounter();
		BonusManager.TakeItem("freebombs", 1);
		busy = false;
	}
}
