using UnityEngine;

/// <summary>
/// Fills its empty slot with a new chip coming from above; on a SugarDrop level some are sugar.
/// </summary>
public class SlotGenerator : MonoBehaviour {

	public Slot slot;

	protected virtual void Awake () {
		slot = GetComponent<Slot>();
		slot.generator = true;
	}

	protected virtual void Update () {
		if (!SessionAssistant.main.CanIGravity() || slot.GetChip() || slot.GetBlock()) return;
		FieldAssistant fa = FieldAssistant.main;
		Vector3 from = slot.transform.position + Vector3.up * fa.cellSize;
		if (LevelProfile.main.target == FieldTarget.SugarDrop && Random.Range(0f, 1f) < 0.15f
			&& FindObjectsOfType<SugarChip>().Length < SessionAssistant.main.targetSugarDropsCount) {
			fa.GetNewSugarChip(slot.x, slot.y, from);
			return;
		}
		fa.GetNewSimpleChip(slot.x, slot.y, from, fa.RandomColor());
	}
}
